/*
 * Manages building templates and building instances, and runs every build, production, boost and
 * worker operation against one shared ResourcesWarehouse. Templates hold per-level arrays of
 * costs, durations, production and storage, and come from Init or SetTemplates. Instances keyed by
 * id live in buildings_data, and buildings_type_quantities counts instances per template. Every
 * time check and record reads the time field, so UpdateTime must be current before an operation.
 * Operations return a plain result and leave details in lastOperation. Internal variants take a
 * record flag, so one operation can chain into another without replacing the outer record.
 */
using System;
using haxe.lang;
using zaltanix.buildings.records;

namespace zaltanix.buildings
{
    using StringMap = global::haxe.ds.StringMap;
    using JsonParser = global::haxe.format.JsonParser;
    using ResourcesWarehouse = global::zaltanix.resources.ResourcesWarehouse;
    using Closure = global::haxe.lang.Closure;
    using Runtime = global::haxe.lang.Runtime;
    using EReg = global::haxe.root.EReg;
    using _StringMap = global::haxe.ds._StringMap;
    using Array = global::haxe.root.Array;
    
    /// <summary>
    /// Entity in charge of controlling buildings
    /// </summary>
    public class BuildingsController : HxObject
    {
        /// <summary>
        /// Creates an instance with every field left at null or zero. No maps, main building id or
        /// warehouse exist yet, so any operation before those fields are assigned would dereference
        /// null.
        /// </summary>
        public BuildingsController(EmptyObject empty)
        {
        }
        
        /// <summary>
        /// Sets up a usable controller by running the shared static initializer below on this
        /// instance.
        /// </summary>
        public BuildingsController()
        {
            zaltanix.buildings.BuildingsController.__hx_ctor_zaltanix_buildings_BuildingsController(this);
        }
        
        /// <summary>
        /// Static initializer that the default constructor delegates to. It gives the instance the
        /// main building id, three empty maps and a warehouse of its own.
        /// </summary>
        public static void __hx_ctor_zaltanix_buildings_BuildingsController(BuildingsController __hx_this)
        {
            // This is an instance id, not a template id. CreateInternal and BuildInternal treat
            // the instance stored under this exact id as the main building and skip the
            // main-building checks for it. Its level gates the other buildings.
            __hx_this.main_building_id = "MAIN_BUILDING";
            // Maps template id to BuildingStaticModel. It is filled by Init or SetTemplates, and
            // the operations read it to look up per-level data.
            __hx_this.buildings_templates = new StringMap();
            // Maps instance id to BuildingDynamicModel. The Create variants and SetData add
            // entries; DestroyInternal and RemoveData take them out.
            __hx_this.buildings_data = new StringMap();
            // Maps template id to its instance count. QuantityOf reads it, and
            // CanBeBuiltByQuantity compares it with the per-template limit.
            __hx_this.buildings_type_quantities = new StringMap();
            // Every cost, refund, worker and collected resource passes through this warehouse. It
            // can be replaced through the resources field.
            __hx_this.resources = new ResourcesWarehouse();
        }
        
        
        /// <summary>
        /// Calculates production taking in count boost data
        /// </summary>
        public static double CalculateBoostedProduction(double production, int lastCollectionTime, int boostStartTime, int boostDuration, double boostFactor, int currentTime)
        {
            // Returns only the extra output a boost adds, not the boosted total. That is the
            // hourly production times (boostFactor - 1), over the seconds where the boost window
            // overlaps the span from lastCollectionTime to currentTime. Example: production 100,
            // last collection 0, boost start 1800, duration 3600, factor 2, current 7200 gives
            // start 1800 and end 5400. That is 3600 seconds, or 1 hour, so 100 extra units.
            int startTime = 0;
            int finalTime = 0;
            int boostTime = 0;
            double produced = 0.0;
            // If the last collection came at or after the boost ended, the whole window was
            // already paid out, so nothing extra is owed.
            if (lastCollectionTime >= boostStartTime + boostDuration)
            {
                //Already collected known production
                return 0;
            }
            //Start time will be either the boost time, or the time since last collection
            if (boostStartTime < lastCollectionTime)
            {
                // The collection fell inside the boost window, so the part before it was already
                // counted. The overlap starts at the later of the two times.
                startTime = lastCollectionTime;
            }
            else
            {
                startTime = boostStartTime;
            }
            //Final time will be the max boost duration, or the time collection is performed
            int totalBoostTime = (boostStartTime + boostDuration);
            // The overlap ends at whichever comes first, the boost end or now. A boost still
            // running is counted only up to the current time.
            if (currentTime >= totalBoostTime)
            {
                finalTime = totalBoostTime;
            }
            else
            {
                finalTime = currentTime;
            }
            //Boost time will be final time minus start time
            boostTime = (finalTime - startTime);
            // A current time before the boost start makes the span negative. An empty or negative
            // span yields no bonus rather than a negative amount.
            if (boostTime <= 0)
            {
                return 0;
            }
            // Seconds become hours because production is an hourly rate. Dividing by a double
            // keeps the fraction, so 1800 seconds is 0.5 hours.
            double boostHours = boostTime / ((double) (3600));
            // A factor of 1 gives a bonus of zero. A factor below 1 gives a negative bonus, which
            // lowers the total in CalculateProduction.
            produced = (boostHours * production) * (boostFactor - 1);
            return produced;
        }
        
        
        /// <summary>
        /// Calculates the regular production
        /// </summary>
        public static double CalculateRegularProduction(double production, int lastCollectionTime, int currentTime)
        {
            // Returns hourly production times the hours elapsed since lastCollectionTime, with no
            // cap and no boost. Example: production 60, last 1000, current 2800 gives 1800
            // seconds, which is 0.5 hours, or 30 units. A currentTime earlier than
            // lastCollectionTime gives a negative result.
            int interval = 0;
            int remain = 0;
            int remainRoof = 0;
            double produced = 0.0;
            interval = lastCollectionTime;
            remain = currentTime;
            remainRoof = (remain - interval);
            // Division by a double keeps the fractional part. The production methods floor the
            // total and carry the remainder themselves.
            produced = (remainRoof / ((double) (3600))) * production;
            return produced;
        }
        
        
        /// <summary>
        /// Calculates complete resource production
        /// </summary>
        public static double CalculateProduction(double production, int lastCollectionTime, int boostStartTime, int boostDuration, double boostFactor, int currentTime)
        {
            // The regular part covers the whole span, and the boost adds only the extra factor
            // over the overlap. Summing them therefore counts boosted seconds at the full factor.
            // With the boost example numbers, 200 regular plus 100 bonus gives 300: 50 before the
            // boost, 200 during it and 50 after.
            double regular = BuildingsController.CalculateRegularProduction(production, lastCollectionTime, currentTime);
            double boost = BuildingsController.CalculateBoostedProduction(production, lastCollectionTime, boostStartTime, boostDuration, boostFactor, currentTime);
            return regular + boost;
        }
        
        
        /// <summary>
        /// Parses building definitions from a JSON array. Building definitions are then used as prefabs or templates instead of instantiating new ones.
        /// </summary>
        public virtual void Init(string buildingsJson)
        {
            // parseRec reads the whole JSON text, and the result is cast to the runtime Array. The
            // document must therefore be an array at its top level. Each element is then cast to
            // BuildingStaticModel.
            Array buildingArray_hx = ((Array) (new JsonParser(buildingsJson).parseRec()) );
            {
                int _g = 0;
                int _g1 = buildingArray_hx.length;
                // Walks the array in order, so a later definition with the same id replaces an
                // earlier one.
                while (_g < _g1)
                {
                    int i = _g++;
                    BuildingStaticModel building = ((BuildingStaticModel) (buildingArray_hx[i]) );
                    this.buildings_templates.set(building.id, ((object) (building) ));
                    // The count restarts at 0 for each loaded id, even if instances of that
                    // template already exist. SetData and creation then increment from this
                    // starting value.
                    this.buildings_type_quantities.set(building.id, ((object) (0) ));
                }
            }
        }
        
        
        /// <summary>
        /// Clears all templates and data
        /// </summary>
        public virtual void Clear()
        {
            // ClearData must run first. It walks buildings_templates to remove the count entries,
            // so clearing the templates first would leave those counts behind.
            this.ClearData();
            this.ClearTemplates();
        }
        
        
        /// <summary>
        /// Clears all templates
        /// </summary>
        public virtual void ClearTemplates()
        {
            // A null map is skipped, and an empty one simply yields no keys.
            if (this.buildings_templates != null)
            {
                // Keys come from a key iterator driven by dynamic hasNext and next calls. Each
                // template is removed as its key is returned.
                object buildingsTemplatesIterator_hx = new _StringMap.StringMapKeyIterator(((StringMap) (this.buildings_templates) ));

                while (Runtime.toBool(Runtime.callField(buildingsTemplatesIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
                {
                    string it_hx = Runtime.toString(Runtime.callField(buildingsTemplatesIterator_hx, "next", 1224901875, ((Array) (null) )));
                    this.buildings_templates.remove(it_hx);
                }
            }
        }
        
        
        /// <summary>
        /// Clears all data
        /// </summary>
        public virtual void ClearData()
        {
            // Everything in this method depends on buildings_data being non-null, including the
            // count cleanup that walks the templates.
            if (this.buildings_data != null)
            {
                object buildingsDataIterator_hx = new _StringMap.StringMapKeyIterator(((StringMap) (this.buildings_data) ));
                // Each instance key is removed as the iterator yields it.
                while (Runtime.toBool(Runtime.callField(buildingsDataIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
                {
                    string it_hx = Runtime.toString(Runtime.callField(buildingsDataIterator_hx, "next", 1224901875, ((Array) (null) )));
                    this.buildings_data.remove(it_hx);
                }
                // Count entries are removed per template id, not set to 0. QuantityOf for those
                // ids then reads a missing key until Init sets it again.
                object buildingsTemplatesIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_templates) ));
                while (Runtime.toBool(Runtime.callField(buildingsTemplatesIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
                {
                    global::zaltanix.buildings.BuildingStaticModel it_hx = ((global::zaltanix.buildings.BuildingStaticModel) (Runtime.callField(buildingsTemplatesIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                    this.buildings_type_quantities.remove(it_hx.id);
                }
            }
        }
        
        
        /// <summary>
        /// Sets templates from an array of buildings. Sets templates, not data.
        /// </summary>
        public virtual void SetTemplates(Array templates)
        {
            {
                // Unlike Init, this neither parses JSON nor creates count entries. A template
                // added only here has no entry in buildings_type_quantities.
                int _g = 0;
                int _g1 = templates.length;
                while (_g < _g1)
                {
                    int i = _g++;
                    BuildingStaticModel building = ((BuildingStaticModel) (templates[i]) );
                    // An existing template with the same id is replaced.
                    this.buildings_templates.set(building.id, ((object) (building) ));
                }
            }
        }
        
        
        /// <summary>
        /// Sets data from an array of buildings. Sets data, not templates.
        /// </summary>
        public virtual void SetData(Array buildings)
        {
            {
                // Loads saved instances. An id that is already present is left untouched, so
                // repeated loads neither replace data nor count it twice.
                int _g = 0;
                int _g1 = buildings.length;
                while (_g < _g1)
                {
                    int i = _g++;
                    BuildingDynamicModel building = ((BuildingDynamicModel) (buildings[i]) );
                    if (!this.buildings_data.exists(building.id))
                    {
                        // The new instance is stored as given, with no check that its templateId
                        // names a loaded template.
                        this.buildings_data.set(building.id, ((object) (building) ));
                        string tmpltId = building.templateId;
                        StringMap this1 = this.buildings_type_quantities;
                        // Runtime.plus adds 1 to the boxed count stored for the template, and the
                        // result is converted back to int before being written. Example: a count
                        // of 2 becomes 3.
                        int value = Runtime.toInt(Runtime.plus(this1.get(tmpltId), 1));
                        this1.set(tmpltId, ((object) (value) ));
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Returns how many buildings of a certain templateId type exist
        /// </summary>
        public virtual int QuantityOf(string templateId)
        {
            // Counts are stored as boxed objects, and Runtime.toInt converts the one stored for
            // templateId.
            return Runtime.toInt(this.buildings_type_quantities.get(templateId));
        }
        
        
        /// <summary>
        /// Obtains a static template with a certain its id
        /// </summary>
        public virtual BuildingStaticModel GetTemplate(string id)
        {
            // Yields null for an unknown id. The operation methods test for that and record a
            // missing-template error.
            return ((BuildingStaticModel) (this.buildings_templates.get(id)) );
        }
        
        
        /// <summary>
        /// Obtains a building with a certain its id. If doesn't exists returns null.
        /// </summary>
        public virtual BuildingDynamicModel GetData(string id)
        {
            // Yields null for an unknown id. IsIdAvailable and the operation methods rely on that
            // to detect missing instances.
            return ((BuildingDynamicModel) (this.buildings_data.get(id)) );
        }
        
        
        /// <summary>
        /// Removed data with a certain id.
        /// </summary>
        public virtual void RemoveData(string id)
        {
            // Removes the instance only. Unlike DestroyInternal, it leaves the template count and
            // lastOperation unchanged.
            this.buildings_data.remove(id);
        }
        
        
        /// <summary>
        /// Returns a string with Ids of all existent templates. "[id1,id2,id3,...]"
        /// </summary>
        public virtual string TemplatesList()
        {
            // The output follows the map's iteration order, and every id is followed by a comma.
            // Templates A and B could yield "[A,B,]", and no templates yield "[]".
            string returnValue = "[";
            object buildingsIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_templates) ));
            while (Runtime.toBool(Runtime.callField(buildingsIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
            {
                global::zaltanix.buildings.BuildingStaticModel it_hx = ((global::zaltanix.buildings.BuildingStaticModel) (Runtime.callField(buildingsIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                // Appends the id and then a comma for each template, so the last id is also
                // followed by one.
                returnValue = Runtime.concat(Runtime.concat(returnValue, it_hx.id), ",");
            }
            returnValue = Runtime.concat(returnValue, "]");
            return returnValue;
        }
        
        
        /// <summary>
        /// Updates the current service time so operations contain it as a updated time.
        /// </summary>
        public virtual void UpdateTime(int time)
        {
            // Every later check and record uses this value, so it is set before a batch of
            // operations. The production math treats it as seconds and divides by 3600 to get
            // hours.
            this.time = time;
        }
        
        
        public virtual bool IsValidId(string id)
        {
            // EReg.match searches the whole id for the pattern, so any id with at least one ASCII
            // letter anywhere passes. "12a" is valid and "123" is not. The "i" flag makes the
            // match case-insensitive, which the explicit letter ranges already cover.
            EReg pattern_hx = new EReg("([A-Za-z]).*", "i");
            return pattern_hx.match(id);
        }
        
        
        public virtual bool IsIdAvailable(string id)
        {
            // An id is free when no instance is stored under it. Templates do not reserve ids.
            return ((BuildingDynamicModel) (this.buildings_data.get(id)) ) == null;
        }
        
        
        public virtual int CalculateWorkerCapacity(string workerId)
        {
            // Worker capacity comes from built instances whose template, at their level, produces
            // this worker resource. The storage value at that level is the capacity. Example: two
            // instances at level 1 of a template with resource_storage [2,4,6] add 4 + 4 = 8.
            int capacity = 0;
            object buildingsIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_data) ));
            while (Runtime.toBool(Runtime.callField(buildingsIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
            {
                global::zaltanix.buildings.BuildingDynamicModel it_hx = ((global::zaltanix.buildings.BuildingDynamicModel) (Runtime.callField(buildingsIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                BuildingStaticModel staticModel_hx = ((BuildingStaticModel) (this.buildings_templates.get(it_hx.templateId)) );
                int staticModelLevel_hx = it_hx.level;
                // An instance at level -1 has been created but its first build is unfinished. It
                // is read at index 0 for the lookup, but the level test below still excludes it.
                if (staticModelLevel_hx < 0)
                {
                    staticModelLevel_hx = 0;
                }
                // Levels past the last storage entry use the last entry. The clamp uses the length
                // of resource_storage, and the same value then indexes resource_produced.
                if (staticModelLevel_hx >= (staticModel_hx.resource_storage.Length - 1))
                {
                    staticModelLevel_hx = (staticModel_hx.resource_storage.Length - 1);
                }
                // The unclamped level skips unbuilt instances, and the clamped level indexes the
                // arrays.
                if ((it_hx.level >= 0) && string.Equals(staticModel_hx.resource_produced[staticModelLevel_hx], workerId))
                {
                    capacity += staticModel_hx.resource_storage[staticModelLevel_hx];
                }
            }
            return capacity;
        }
        
        
        public virtual int CalculateWorkersInUse(string workerId)
        {
            // Counts instances in construction whose template names this worker. A worker stays in
            // use from BuildInternal until a finish or cancel frees it.
            int quantity = 0;
            object buildingsIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_data) ));
            while (Runtime.toBool(Runtime.callField(buildingsIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
            {
                global::zaltanix.buildings.BuildingDynamicModel it_hx = ((global::zaltanix.buildings.BuildingDynamicModel) (Runtime.callField(buildingsIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                BuildingStaticModel staticModel_hx = ((BuildingStaticModel) (this.buildings_templates.get(it_hx.templateId)) );
                // Each constructing instance counts as one worker, whatever its level.
                if ((it_hx.bIsBuilding == 1) && string.Equals(staticModel_hx.worker_required, workerId))
                {
                    quantity++;
                }
            }
            return quantity;
        }
        
        
        public virtual bool IsWorkerAvailable(string workerId, object recordOperation)
        {
            // Unlike the other flags in this class, a null recordOperation here means no
            // recording. Callers that pass null keep their own error in lastOperation.
            bool doRecord = ((recordOperation == null) ? (false) : Runtime.toBool(recordOperation));
            int workersUsed = this.CalculateWorkersInUse(workerId);
            int workersCapacity = this.CalculateWorkerCapacity(workerId);
            // When used workers are at or above capacity, this fails even if the warehouse still
            // holds spare workers. The record reports used, capacity and the warehouse amount.
            // Example: used 3 with capacity 3 fails.
            if (workersUsed >= workersCapacity)
            {
                if (doRecord)
                {
                    // Written only when the caller asked for recording.
                    this.lastOperation = this.GenerateAllWorkersUsedError(workersUsed, workersCapacity, this.resources.Get(workerId));
                }
                return false;
            }
            // Below capacity, a worker must also be in the warehouse, since UseWorker spends one
            // from it.
            return this.resources.Get(workerId) > 0;
        }
        
        
        public virtual void UseWorker(string workerId)
        {
            // Takes one unit of the worker resource out of the warehouse. FreeWorker returns it
            // when the build finishes or is cancelled.
            this.resources.Spend(workerId, 1);
        }
        
        
        public virtual void FreeWorker(string workerId)
        {
            // Puts one unit of the worker resource back into the warehouse.
            this.resources.Store(workerId, 1);
        }
        
        
        public virtual bool RequiresWorker(string templateId)
        {
            BuildingStaticModel building = this.GetTemplate(templateId);
            // "none" marks templates that need no worker. An unknown templateId gives a null
            // template here, so callers pass ids they have already found.
            return !string.Equals(building.worker_required, "none");
        }
        
        
        public virtual bool CanBeBuiltByQuantity(string templateId)
        {
            // Expects the main building instance to exist, because its level is read directly.
            // CreateInternal and CreateInstantlyInternal check that first.
            BuildingStaticModel template = this.GetTemplate(templateId);
            BuildingDynamicModel mainBuilding = ((BuildingDynamicModel) (this.buildings_data.get(this.main_building_id)) );
            int quantity = this.QuantityOf(templateId);
            int level = 0;
            // The main building level indexes max_per_main_building_level, clamped to its bounds.
            // Example: limits [1,2,3] with main level 5 use index 2, a limit of 3. Main level -1
            // ends up at index 0.
            if (mainBuilding.level < (template.max_per_main_building_level.Length - 1))
            {
                level = mainBuilding.level;
            }
            else
            {
                level = (template.max_per_main_building_level.Length - 1);
            }
            // Covers a main building still at level -1, whose first build has not finished.
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.max_per_main_building_level.Length - 1))
            {
                level = (template.max_per_main_building_level.Length - 1);
            }
            // Allowed only while the current count is below the limit. With a limit of 3, a fourth
            // instance is refused.
            return quantity < template.max_per_main_building_level[level];
        }
        
        
        public virtual bool CanBeBuiltByLevel(string templateId, int level)
        {
            BuildingStaticModel template = this.GetTemplate(templateId);
            BuildingDynamicModel mainBuilding = ((BuildingDynamicModel) (this.buildings_data.get(this.main_building_id)) );
            // The main building instance must exist, since its level is read directly. The
            // required level for the requested build level comes from GetMainBuildingRequirement.
            int requiredLevel = this.GetMainBuildingRequirement(templateId, level);
            // Meeting the requirement exactly is enough: main level 3 satisfies a requirement of
            // 3.
            return mainBuilding.level >= requiredLevel;
        }
        
        
        public virtual bool CanBeBuiltByResources(string templateId, int level)
        {
            BuildingStaticModel template = this.GetTemplate(templateId);
            // The level is used as an index without clamping, so it must lie within the template's
            // cost and resource arrays.
            int resource1Val = this.resources.Get(template.build_resource_1[level]);
            int resource2Val = this.resources.Get(template.build_resource_2[level]);
            // Both costs must be covered. The second is checked only after the first passes.
            if (resource1Val >= template.build_cost_1[level])
            {
                return resource2Val >= template.build_cost_2[level];
            }
            return false;
        }
        
        
        public virtual int GetMainBuildingRequirement(string templateId, int level)
        {
            BuildingStaticModel template = this.GetTemplate(templateId);
            int mainBuildingLevelRequired = 0;
            // A template without main_building_requeriment has no requirement, so every main
            // building level passes.
            if (template.main_building_requeriment == null)
            {
                return 0;
            }
            // Negative levels read the first entry, and levels past the end read the last.
            // Example: requirements [0,2,4] give 4 for level 7 and 0 for level -1.
            if (level < 0)
            {
                level = 0;
            }
            if (template.main_building_requeriment.Length <= level)
            {
                return template.main_building_requeriment[template.main_building_requeriment.Length - 1];
            }
            return template.main_building_requeriment[level];
        }
        
        
        public virtual bool Create(string id, string templateId, object spendResources)
        {
            // A null spendResources means spend. Creation through this entry point is always
            // recorded, so lastOperation ends up as the creation record or an error.
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            return this.CreateInternal(id, templateId, ((object) (doSpendResources) ), ((object) (true) ));
        }
        
        
        public virtual bool CreateInternal(string id, string templateId, object spendResources, object recordOperation)
        {
            // Validation runs in a fixed order and stops at the first failure. The failure's error
            // goes to lastOperation whatever the record flag says. The order is id shape, free id,
            // template present, main building rules, definition, resources, then worker.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            BuildingStaticModel template = null;
            int level = 0;
            string resource1 = null;
            string resource2 = null;
            int resource1Val = 0;
            int resource2Val = 0;
            bool enoughResources = false;
            bool isMainBuilding = false;
            //Check if id is available
            if (!this.IsValidId(id))
            {
                // An id with no letter is refused before any lookup.
                this.lastOperation = this.GenerateInvalidIdError(id);
                return false;
            }
            if (!this.IsIdAvailable(id))
            {
                // An existing instance under this id blocks creation, even if its template
                // differs.
                this.lastOperation = this.GenerateIdUsedError(id);
                return false;
            }
            //Check if template exists
            template = this.GetTemplate(templateId);
            if (template == null)
            {
                // No instance exists yet, so only the template id and the controller's time go
                // into the error.
                this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
                return false;
            }
            level = -1;
            resource1 = template.build_resource_1[0];
            resource2 = template.build_resource_2[0];
            resource1Val = this.resources.Get(resource1);
            resource2Val = this.resources.Get(resource2);
            // The main building itself is exempt from the next three checks, because its own level
            // is what gates the other buildings.
            isMainBuilding = string.Equals(id, this.main_building_id);
            if (!isMainBuilding)
            {
                //Check if main building is built
                BuildingDynamicModel mainDynamic = this.GetData(this.main_building_id);
                // No other building can be created until the main building instance exists.
                if (mainDynamic == null)
                {
                    this.lastOperation = this.GenerateMissingMainBuildingError(id, templateId, this.time);
                    return false;
                }
                //Check if family quantity can be built
                bool canBeBuiltByQuantity = this.CanBeBuiltByQuantity(templateId);
                // This runs before the new instance is added, so the limit is compared with the
                // existing count only.
                if (!canBeBuiltByQuantity)
                {
                    this.lastOperation = this.GenerateMaxQuantityReachedError(id, templateId, this.time);
                    return false;
                }
                //Check if main building is valid for building
                if (!this.CanBeBuiltByLevel(templateId, 0))
                {
                    // Level 0 is the first build level, so its main building requirement must
                    // already be met.
                    this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, templateId, this.time);
                    return false;
                }
            }
            //Check invalid definition
            if (template.build_duration[0] < 0)
            {
                // A negative first-level duration marks the template as not buildable.
                this.lastOperation = this.GenerateInvalidDefinitionError(id, templateId, this.time);
                return false;
            }
            //Check if enough resources of any type
            if (this.HasEnoughResources(template.build_resource_1[0], template.build_cost_1[0]))
            {
                // Checks the level 0 costs. A resource named "none" always passes through
                // HasEnoughResources.
                enoughResources = this.HasEnoughResources(template.build_resource_2[0], template.build_cost_2[0]);
            }
            else
            {
                enoughResources = false;
            }
            // With spending disabled, missing resources are ignored and creation continues.
            if (doSpendResources && !enoughResources)
            {
                this.lastOperation = this.GenerateNoResourcesError(id, templateId, this.time);
                return false;
            }
            //Check worker available
            if (this.RequiresWorker(template.id) && !this.IsWorkerAvailable(template.worker_required, null))
            {
                // IsWorkerAvailable is called with a null flag, so it writes nothing, and this
                // error is the one kept. BuildInternal later repeats the check and actually takes
                // the worker.
                this.lastOperation = this.GenerateWorkerNotAvailableError(id, templateId, this.time);
                return false;
            }
            //After QA, spend resources and create data
            BuildingDynamicModel data = new BuildingDynamicModel();
            // The new instance starts at level -1, with empty storage and no build, boost or
            // production times. Its first build raises it to level 0.
            data.id = id;
            data.templateId = templateId;
            data.level = -1;
            data.storedResources = 0;
            data.lastProductionTime = 0;
            data.startBuildTime = 0;
            data.bIsBuilding = 0;
            data.bIsBoosted = 0;
            data.boostStartTime = 0;
            // The instance is stored before BuildInternal runs, because BuildInternal looks it up
            // by id.
            this.buildings_data.set(id, ((object) (data) ));
            string templateId1 = templateId;
            StringMap this1 = this.buildings_type_quantities;
            // The template count rises here, before the first build runs, and BuildInternal does
            // not undo it if the build returns false.
            int value = Runtime.toInt(Runtime.plus(this1.get(templateId1), 1));
            this1.set(templateId1, ((object) (value) ));
            // The creation record lists the level 0 costs. BuildInternal is told not to record, so
            // this record survives unless BuildInternal stops with an error.
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = templateId;
                record.resources[0] = template.build_resource_1[0];
                record.amounts[0] = template.build_cost_1[0];
                record.resources[1] = template.build_resource_2[0];
                record.amounts[1] = template.build_cost_2[0];
                this.lastOperation = record;
            }
            // Starts the level 0 build, spending the costs only when spending was requested. Its
            // result becomes the creation result.
            return this.BuildInternal(id, 0, ((object) (doSpendResources) ), ((object) (false) ));
        }
        
        
        public virtual bool CreateInstantly(string id, string templateId, object spendResources)
        {
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            // Same defaults as Create: spend unless told otherwise, and always record.
            return this.CreateInstantlyInternal(id, templateId, ((object) (doSpendResources) ), ((object) (true) ));
        }
        
        
        public virtual bool CreateInstantlyInternal(string id, string templateId, object spendResources, object recordOperation)
        {
            // Shares its validation with CreateInternal, except that premium currency replaces the
            // level 0 costs and no worker check runs here.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            BuildingStaticModel template = null;
            int level = 0;
            string resource1 = null;
            string resource2 = null;
            int resource1Val = 0;
            int resource2Val = 0;
            //Check if id is available
            if (!this.IsValidId(id))
            {
                this.lastOperation = this.GenerateInvalidIdError(id);
                return false;
            }
            if (!this.IsIdAvailable(id))
            {
                this.lastOperation = this.GenerateIdUsedError(id);
                return false;
            }
            //Check if template exists
            template = this.GetTemplate(templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
                return false;
            }
            level = -1;
            resource1 = template.build_resource_1[0];
            resource2 = template.build_resource_2[0];
            resource1Val = this.resources.Get(resource1);
            resource2Val = this.resources.Get(resource2);
            BuildingDynamicModel mainBuilding = this.GetData(this.main_building_id);
            bool isMainBuilding = string.Equals(id, this.main_building_id);
            if (!isMainBuilding)
            {
                //Check if main building is built
                BuildingDynamicModel mainDynamic = this.GetData(this.main_building_id);
                if (mainDynamic == null)
                {
                    this.lastOperation = this.GenerateMissingMainBuildingError(id, templateId, this.time);
                    return false;
                }
                //Check if family quantity can be built
                bool canBeBuiltByQuantity = this.CanBeBuiltByQuantity(templateId);
                if (!canBeBuiltByQuantity)
                {
                    this.lastOperation = this.GenerateMaxQuantityReachedError(id, templateId, this.time);
                    return false;
                }
                //Check if main building is valid for building
                if (!this.CanBeBuiltByLevel(templateId, 0))
                {
                    this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, templateId, this.time);
                    return false;
                }
            }
            //Check invalid definition
            if (template.build_duration[0] < 0)
            {
                this.lastOperation = this.GenerateInvalidDefinitionError(id, templateId, this.time);
                return false;
            }
            //Check if enough resources of type premium
            int premiumCost = this.CalculateCreatePremiumCostInternal(templateId, ((object) (false) ));
            // The price is the premium value of the level 0 duration plus both level 0 costs. It
            // is computed without recording, so lastOperation is not touched.
            bool enoughResources = this.HasEnoughResources(this.resources.GetPremiumId(), premiumCost);
            // With spending disabled, the premium check is skipped.
            if (doSpendResources && !enoughResources)
            {
                this.lastOperation = this.GenerateNoResourcesError(id, templateId, this.time);
                return false;
            }
            //After QA, spend resources and create data
            BuildingDynamicModel data = new BuildingDynamicModel();
            data.id = id;
            data.templateId = templateId;
            // Starts at level -1 like a normal creation. BuildInstantlyInternal then completes
            // level 0 at once.
            data.level = -1;
            data.storedResources = 0;
            data.lastProductionTime = 0;
            data.startBuildTime = 0;
            data.bIsBuilding = 0;
            data.bIsBoosted = 0;
            data.boostStartTime = 0;
            this.buildings_data.set(id, ((object) (data) ));
            string templateId1 = templateId;
            StringMap this1 = this.buildings_type_quantities;
            // Counted immediately, as in CreateInternal.
            int value = Runtime.toInt(Runtime.plus(this1.get(templateId1), 1));
            this1.set(templateId1, ((object) (value) ));
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = templateId;
                // The record shows premium currency and its price. The price is listed even when
                // spending is disabled.
                record.resources[0] = this.resources.GetPremiumId();
                record.amounts[0] = premiumCost;
                this.lastOperation = record;
            }
            // Finishes level 0 immediately. BuildInstantlyInternal recomputes the same level 0
            // premium price and spends it there.
            return this.BuildInstantlyInternal(id, 0, ((object) (doSpendResources) ), ((object) (false) ));
        }
        
        
        public virtual bool Build(string id, int level, object spendResources)
        {
            // Defaults to spending, and records the outcome.
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            return this.BuildInternal(id, level, ((object) (doSpendResources) ), ((object) (true) ));
        }
        
        
        public virtual bool BuildInternal(string id, int level, object spendResources, object recordOperation)
        {
            // Starts construction of the given level for an existing instance. FinishBuildInternal
            // later reads the duration at data.level + 1, so the level passed is the next one: 0
            // for a new instance, data.level + 1 for an upgrade.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            //Check if building is currently building
            if (data.bIsBuilding == 1)
            {
                // A build already in progress blocks a second one.
                this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
                return false;
            }
            //If not try to fetch the static template in templates
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            BuildingDynamicModel mainBuilding = this.GetData(this.main_building_id);
            bool isMainBuilding = string.Equals(id, this.main_building_id);
            // The main building checks mirror creation, but they use the requirement for the
            // requested level.
            if (!isMainBuilding)
            {
                //Check if main building is built
                BuildingDynamicModel mainDynamic = this.GetData(this.main_building_id);
                if (mainDynamic == null)
                {
                    this.lastOperation = this.GenerateMissingMainBuildingError(id, data.templateId, this.time);
                    return false;
                }
                //Check if main building is valid for building
                if (!this.CanBeBuiltByLevel(template.id, level))
                {
                    this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, data.templateId, this.time);
                    return false;
                }
            }
            //Check if can be built to next level, and that data is not currently building
            if (level < 0)
            {
                // Negative levels are refused only after the main building check, which has
                // already clamped them to 0 for its lookup.
                this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
                return false;
            }
            // A level past the end of build_cost_1 or of build_duration counts as max level.
            // Example: five entries allow levels 0 to 4, and level 5 is refused.
            if ((level > (template.build_cost_1.Length - 1)) || (level > (template.build_duration.Length - 1)))
            {
                this.lastOperation = this.GenerateMaxLevelReachedError(id, data.templateId, this.time);
                return false;
            }
            //Check invalid definition
            if (template.build_duration[level] < 0)
            {
                // A negative duration marks that level as not buildable.
                this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
                return false;
            }
            string resource1 = null;
            string resource2 = null;
            int resource1Val = 0;
            int resource2Val = 0;
            int cost1 = 0;
            int cost2 = 0;
            bool enoughResources = false;
            // The worker is taken before resources are checked, so any failure after this point
            // has to give it back.
            if (this.RequiresWorker(template.id))
            {
                if (!this.IsWorkerAvailable(template.worker_required, null))
                {
                    this.lastOperation = this.GenerateWorkerNotAvailableError(id, data.templateId, this.time);
                    return false;
                }
                //update worker use
                this.UseWorker(template.worker_required);
            }
            resource1 = template.build_resource_1[level];
            resource2 = template.build_resource_2[level];
            resource1Val = this.resources.Get(resource1);
            resource2Val = this.resources.Get(resource2);
            cost1 = template.build_cost_1[level];
            cost2 = template.build_cost_2[level];
            //Check if enough resources of any type
            if (doSpendResources)
            {
                // Resources are checked and spent only when spending is requested.
                // BuildInstantlyInternal passes false because it charges premium currency instead.
                if (this.HasEnoughResources(template.build_resource_1[level], template.build_cost_1[level]))
                {
                    enoughResources = this.HasEnoughResources(template.build_resource_2[level], template.build_cost_2[level]);
                }
                else
                {
                    enoughResources = false;
                }
                if (!enoughResources)
                {
                    // Returns the worker taken above, so this failure leaves the worker count as
                    // it was.
                    if (this.RequiresWorker(template.id))
                    {
                        this.FreeWorker(template.worker_required);
                    }
                    this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
                    return false;
                }
                // "none" marks an unused cost slot, so nothing is spent for it.
                if (!string.Equals(resource1, "none"))
                {
                    this.resources.Spend(resource1, cost1);
                }
                if (!string.Equals(resource2, "none"))
                {
                    this.resources.Spend(resource2, cost2);
                }
            }
            //Set data on record and prepare to either build or start building
            data.lastProductionTime = this.time;
            data.startBuildTime = this.time;
            data.bIsBuilding = 1;
            // Runs after bIsBuilding is set, so an active boost is cleared. The false flag keeps
            // it from writing a record.
            this.UpdateBoostStateInternal(id, ((object) (false) ));
            if (level > 0)
            {
                // Called only for upgrades, with a null flag that the callee treats as record.
                // When this build records, its own record below replaces the callee's.
                this.ProduceResourcesInternal(id, null);
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                // Costs are listed only when they were actually spent.
                if (doSpendResources)
                {
                    record.resources[0] = template.build_resource_1[level];
                    record.amounts[0] = template.build_cost_1[level];
                    record.resources[1] = template.build_resource_2[level];
                    record.amounts[1] = template.build_cost_2[level];
                }
                this.lastOperation = record;
            }
            // A zero duration finishes at once. FinishBuildInternal raises the level, frees the
            // worker and returns its own result, without recording.
            if (template.build_duration[level] == 0)
            {
                return this.FinishBuildInternal(id, ((object) (false) ));
            }
            // Otherwise the instance stays in construction until FinishBuild or
            // FinishBuildInstantly succeeds once the duration has passed.
            return true;
        }
        
        
        public virtual bool BuildInstantly(string id, int level, object spendResources)
        {
            // Defaults to spending premium currency, and records the outcome.
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            return this.BuildInstantlyInternal(id, level, ((object) (doSpendResources) ), ((object) (true) ));
        }
        
        
        public virtual bool BuildInstantlyInternal(string id, int level, object spendResources, object recordOperation)
        {
            // Builds a level at once for premium currency. It runs BuildInternal without resource
            // spending, then completes the build here.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            BuildingDynamicModel data = null;
            Array recordOp = null;
            int duration = 0;
            bool buildSuccessful = false;
            int premiumCost = 0;
            data = this.GetData(id);
            if (data == null)
            {
                // Missing instance: the error is written whatever the record flag says, as with
                // every failure below.
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            //Check if building is currently building
            if (data.bIsBuilding == 1)
            {
                // A build already running must be finished or cancelled first.
                this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
                return false;
            }
            //If not try to fetch the static template in templates
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            BuildingDynamicModel mainBuilding = this.GetData(this.main_building_id);
            bool isMainBuilding = string.Equals(id, this.main_building_id);
            if (!isMainBuilding)
            {
                //Check if main building is built
                BuildingDynamicModel mainDynamic = this.GetData(this.main_building_id);
                if (mainDynamic == null)
                {
                    this.lastOperation = this.GenerateMissingMainBuildingError(id, data.templateId, this.time);
                    return false;
                }
                //Check if main building is valid for building
                if (!this.CanBeBuiltByLevel(template.id, level))
                {
                    // Same main building rule as BuildInternal, checked here before any premium is
                    // priced.
                    this.lastOperation = this.GenerateInvalidMainBuildingLevelError(id, data.templateId, this.time);
                    return false;
                }
            }
            //Check if can be built to next level, and that data is not currently building
            if (level < 0)
            {
                this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
                return false;
            }
            if ((level > (template.build_cost_1.Length - 1)) || (level > (template.build_duration.Length - 1)))
            {
                // Same bounds as BuildInternal, so an out-of-range level fails before pricing.
                this.lastOperation = this.GenerateMaxLevelReachedError(id, data.templateId, this.time);
                return false;
            }
            //Check instant build
            duration = template.build_duration[level];
            // The premium price for the level comes from its duration and both resource costs,
            // computed without recording. The level is clamped inside that method, but it was
            // already bounded above.
            premiumCost = this.CalculateBuildPremiumCostInternal(id, level, ((object) (false) ));
            //Check invalid definition
            if (template.build_duration[level] < 0)
            {
                this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
                return false;
            }
            //Check if enough resources of type premium
            bool enoughResources = this.HasEnoughResources(this.resources.GetPremiumId(), premiumCost);
            // With spending disabled, the premium check is skipped.
            if (doSpendResources && !enoughResources)
            {
                this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
                return false;
            }
            //On build, free worker because we build instantly
            if (this.RequiresWorker(template.id))
            {
                // Gives a worker back in advance, because BuildInternal takes one. The pair leaves
                // the warehouse worker amount where it was.
                this.FreeWorker(template.worker_required);
            }
            // No spending and no recording here. The resources are charged as premium below, and
            // this method writes its own record.
            buildSuccessful = this.BuildInternal(id, level, ((object) (false) ), ((object) (false) ));
            if (!buildSuccessful)
            {
                // BuildInternal has already written its error to lastOperation.
                return false;
            }
            // With a positive duration, BuildInternal left the instance in construction, so it is
            // finished here by hand. A zero duration was already finished inside BuildInternal.
            if (duration > 0)
            {
                data.bIsBuilding = 0;
                data.level++;
            }
            if (doSpendResources)
            {
                //Spend cost (if 0, then SIP)
                this.resources.Spend(this.resources.GetPremiumId(), premiumCost);
            }
            else
            {
                // Set to zero so the record shows that nothing was spent.
                premiumCost = 0;
            }
            // Refreshes the boost state after completion, without recording.
            this.UpdateBoostStateInternal(id, ((object) (false) ));
            // The XP is read at the instance's new level, after the increment.
            int experienceGained = template.experience_reward[data.level];
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = this.resources.GetPremiumId();
                record.amounts[0] = premiumCost;
                record.xp = experienceGained;
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual bool HasEnoughResources(string resource, int amount)
        {
            // A cost slot named "none" is always affordable. Any other resource needs at least the
            // amount in the warehouse.
            if (string.Equals(resource, "none"))
            {
                return true;
            }
            return this.resources.Get(resource) >= amount;
        }
        
        
        public virtual bool CheckBuildCompletion(string id)
        {
            // Records by default.
            return this.CheckBuildCompletionInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool CheckBuildCompletionInternal(string id, object recordOperation)
        {
            // Reports whether the current construction has finished, without changing the
            // instance.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            // The in-progress level is data.level + 1, so its duration sets the end. Example:
            // start 100 with a 60-second duration ends at 160, and this returns true from time
            // 161.
            int buildEndTime = data.startBuildTime + template.build_duration[data.level + 1];
            if (this.time > buildEndTime)
            {
                return true;
            }
            // A success record is written only on the still-building path. A completed build
            // returns true without touching lastOperation.
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            return false;
        }
        
        
        public virtual int CalculateBuildRemainingTime(string id, int level)
        {
            // Records by default.
            return this.CalculateBuildRemainingTimeInternal(id, level, ((object) (true) ));
        }
        
        
        public virtual int CalculateBuildRemainingTimeInternal(string id, int level, object recordOperation)
        {
            // Returns the seconds left, 0 once the end has passed, or -1 when the instance or
            // template is missing.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return -1;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return -1;
            }
            if (level < 0)
            {
                level = 0;
            }
            // The level is clamped by the length of build_cost_1, then used to index
            // build_duration.
            if (level >= (template.build_cost_1.Length - 1))
            {
                level = (template.build_cost_1.Length - 1);
            }
            int buildEndTime = 0;
            int timeLeft = 0;
            // Computed from startBuildTime whether or not the instance is in construction.
            // Example: start 100, duration 60, time 130 leaves 30.
            buildEndTime = data.startBuildTime + template.build_duration[level];
            timeLeft = (buildEndTime - this.time);
            // Past the end it returns 0 without writing a record.
            if (timeLeft < 0)
            {
                return 0;
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            return timeLeft;
        }
        
        
        public virtual int CalculateCreatePremiumCost(string templateId)
        {
            // Records by default.
            return this.CalculateCreatePremiumCostInternal(templateId, ((object) (true) ));
        }
        
        
        public virtual int CalculateCreatePremiumCostInternal(string templateId, object recordOperation)
        {
            // Premium price for creating an instance: the premium value of the level 0 duration
            // plus both level 0 costs.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingStaticModel template = this.GetTemplate(templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(templateId, this.time);
                return -1;
            }
            // The warehouse converts the duration under the resource name "time".
            int durationPremium = this.resources.CalculateConversionToPremium("time", template.build_duration[0]);
            int resource1Premium = this.resources.CalculateConversionToPremium(template.build_resource_1[0], template.build_cost_1[0]);
            int resource2Premium = this.resources.CalculateConversionToPremium(template.build_resource_2[0], template.build_cost_2[0]);
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingTemplateId = templateId;
                this.lastOperation = record;
            }
            // Sum of the three conversions. A result of -1 comes only from the missing-template
            // branch.
            return (durationPremium + resource1Premium) + resource2Premium;
        }
        
        
        public virtual int CalculateBuildPremiumCost(string id, int level)
        {
            // Records by default.
            return this.CalculateBuildPremiumCostInternal(id, level, ((object) (true) ));
        }
        
        
        public virtual int CalculateBuildPremiumCostInternal(string id, int level, object recordOperation)
        {
            // Premium price to build a given level of an existing instance, from that level's
            // duration and costs.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return -1;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return -1;
            }
            if (level < 0)
            {
                level = 0;
            }
            // The level is clamped to the range of build_cost_1, so an out-of-range request prices
            // the nearest end. Example: with four entries, level 9 is priced as level 3.
            if (level >= (template.build_cost_1.Length - 1))
            {
                level = (template.build_cost_1.Length - 1);
            }
            int durationPremium = this.resources.CalculateConversionToPremium("time", template.build_duration[level]);
            int resource1Premium = this.resources.CalculateConversionToPremium(template.build_resource_1[level], template.build_cost_1[level]);
            int resource2Premium = this.resources.CalculateConversionToPremium(template.build_resource_2[level], template.build_cost_2[level]);
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            return (durationPremium + resource1Premium) + resource2Premium;
        }
        
        
        public virtual int CalculateFinishPremiumCost(string id, int level)
        {
            // Records by default.
            return this.CalculateFinishPremiumCostInternal(id, level, ((object) (true) ));
        }
        
        
        public virtual int CalculateFinishPremiumCostInternal(string id, int level, object recordOperation)
        {
            // Premium price to skip the remaining construction time.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return -1;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return -1;
            }
            if (level < 0)
            {
                level = 0;
            }
            // Clamped here by the length of build_duration. CalculateBuildRemainingTimeInternal
            // then clamps again by build_cost_1.
            if (level >= (template.build_duration.Length - 1))
            {
                level = (template.build_duration.Length - 1);
            }
            // The remaining time is read without recording, and it is 0 once the build end has
            // passed.
            int remainingBuildTime = this.CalculateBuildRemainingTimeInternal(id, level, ((object) (false) ));
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            // Only time is priced, since the costs were already paid when the build started.
            return this.resources.CalculateConversionToPremium("time", remainingBuildTime);
        }
        
        
        public virtual bool FinishBuild(string id)
        {
            // Records by default.
            return this.FinishBuildInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool FinishBuildInternal(string id, object recordOperation)
        {
            // Completes a construction whose duration has elapsed.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            // Only an instance in construction can finish.
            if (data.bIsBuilding == 0)
            {
                this.lastOperation = this.GenerateInvalidStateError(data.id, data.templateId);
                return false;
            }
            // The end time uses the in-progress level, data.level + 1. Example: level -1, start
            // 100 and duration[0] of 60 end at 160. Time 159 is refused, and 160 completes.
            int buildEndTime = data.startBuildTime + template.build_duration[data.level + 1];
            if (this.time < buildEndTime)
            {
                this.lastOperation = this.GenerateInvalidOperationError(data.id, data.templateId, this.time);
                return false;
            }
            // The XP is read for the level being completed, before data.level is incremented.
            int experienceGained = template.experience_reward[data.level + 1];
            // Production time restarts at completion, so nothing counts from before it. The level
            // then moves to the completed one.
            data.bIsBuilding = 0;
            data.lastProductionTime = this.time;
            data.level++;
            // Returns the worker taken when the build started.
            if (this.RequiresWorker(template.id))
            {
                this.FreeWorker(template.worker_required);
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.xp = experienceGained;
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual bool FinishBuildInstantly(string id, object spendResources)
        {
            // Defaults to spending, and records the outcome.
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            return this.FinishBuildInstantlyInternal(id, ((object) (doSpendResources) ), ((object) (true) ));
        }
        
        
        public virtual bool FinishBuildInstantlyInternal(string id, object spendResources, object recordOperation)
        {
            // Completes a running construction at once for premium currency, priced by its
            // remaining time.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            bool doSpendResources = ((spendResources == null) ? (true) : Runtime.toBool(spendResources));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            if (data.bIsBuilding == 0)
            {
                // Only an instance in construction can be finished early.
                this.lastOperation = this.GenerateInvalidStateError(data.id, template.id);
                return false;
            }
            //If can be built instantly try to spend resources
            int buildDuration = 0;
            int timeLeft = 0;
            int premiumCost = 0;
            // Duration of the in-progress level, data.level + 1.
            buildDuration = template.build_duration[data.level + 1];
            //Check invalid definition
            if (buildDuration < 0)
            {
                this.lastOperation = this.GenerateInvalidDefinitionError(id, data.templateId, this.time);
                return false;
            }
            //Check how much time is left
            timeLeft = buildDuration - (this.time - data.startBuildTime);
            // The time left is the duration minus the elapsed time, converted under "time".
            // Example: duration 600, start 1000, time 1400 leaves 200 seconds to price.
            premiumCost = this.resources.CalculateConversionToPremium("time", timeLeft);
            //Check we have enough premium
            if (doSpendResources)
            {
                // The premium balance is compared with the price before anything is spent, so a
                // shortfall changes nothing.
                if (this.resources.GetPremium() < premiumCost)
                {
                    this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
                    return false;
                }
                this.resources.Spend(this.resources.GetPremiumId(), premiumCost);
            }
            // XP for the completed level, read before the increment.
            int experienceGained = template.experience_reward[data.level + 1];
            //Complete build operation
            data.bIsBuilding = 0;
            // Same completion steps as FinishBuildInternal: clear the flag, restart production
            // time, raise the level, then free the worker.
            data.lastProductionTime = this.time;
            data.level++;
            if (this.RequiresWorker(template.id))
            {
                this.FreeWorker(template.worker_required);
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = this.resources.GetPremiumId();
                record.amounts[0] = premiumCost;
                record.xp = experienceGained;
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual bool CancelBuild(string id)
        {
            // Records by default.
            return this.CancelBuildInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool CancelBuildInternal(string id, object recordOperation)
        {
            // Stops a running construction and refunds its costs.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            // There is nothing to cancel when no build is running. False is returned without
            // writing lastOperation.
            if (data.bIsBuilding == 0)
            {
                return false;
            }
            data.bIsBuilding = 0;
            // The refund uses the costs of the in-progress level, data.level + 1, which is the
            // level BuildInternal priced when the build started.
            string resource1 = template.build_resource_1[data.level + 1];
            int resourceVal1 = template.build_cost_1[data.level + 1];
            string resource2 = template.build_resource_2[data.level + 1];
            int resourceVal2 = template.build_cost_2[data.level + 1];
            // Both amounts go back to the warehouse through Store.
            this.resources.Store(resource1, resourceVal1);
            this.resources.Store(resource2, resourceVal2);
            // Production time restarts at the cancel.
            data.lastProductionTime = this.time;
            // Returns the worker taken at the build start.
            if (this.RequiresWorker(template.id))
            {
                this.FreeWorker(template.worker_required);
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = resource1;
                record.amounts[0] = resourceVal1;
                record.resources[1] = resource2;
                record.amounts[1] = resourceVal2;
                this.lastOperation = record;
            }
            // An instance still at level -1 has never finished a build, so cancelling its first
            // build removes it entirely. DestroyInternal runs without recording, so the cancel
            // record stays.
            if (data.level < 0)
            {
                return this.DestroyInternal(id, ((object) (false) ));
            }
            return true;
        }
        
        
        public virtual bool Destroy(string id)
        {
            // Records by default.
            return this.DestroyInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool DestroyInternal(string id, object recordOperation)
        {
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            // Removes the instance and lowers its template count by one, the reverse of creation.
            // Example: a count of 3 becomes 2.
            this.buildings_data.remove(id);
            string templateId = data.templateId;
            StringMap this1 = this.buildings_type_quantities;
            int value = Runtime.toInt(this1.get(templateId)) - 1;
            this1.set(templateId, ((object) (value) ));
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual int CalculateMaxCapacity(string resource)
        {
            // Storage capacity for a resource, summed over built instances whose template at their
            // level names that resource and has zero production there. Pure storage buildings
            // count and producers do not. Example: a level 2 template with resource_production[2]
            // of 0 and resource_storage[2] of 500 adds 500.
            int capacity = 0;
            object buildingsIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_data) ));
            while (Runtime.toBool(Runtime.callField(buildingsIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
            {
                global::zaltanix.buildings.BuildingDynamicModel it_hx = ((global::zaltanix.buildings.BuildingDynamicModel) (Runtime.callField(buildingsIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                BuildingStaticModel staticModel_hx = this.GetTemplate(it_hx.templateId);
                int staticModelLevel_hx = it_hx.level;
                if (staticModelLevel_hx < 0)
                {
                    staticModelLevel_hx = 0;
                }
                // Clamped by the length of resource_production, then the same value indexes
                // resource_produced and resource_storage.
                if (staticModelLevel_hx >= (staticModel_hx.resource_production.Length - 1))
                {
                    staticModelLevel_hx = (staticModel_hx.resource_production.Length - 1);
                }
                // The unclamped level leaves out instances at -1.
                if (((it_hx.level >= 0) && string.Equals(staticModel_hx.resource_produced[staticModelLevel_hx], resource)) && (staticModel_hx.resource_production[staticModelLevel_hx] == 0))
                {
                    capacity += staticModel_hx.resource_storage[staticModelLevel_hx];
                }
            }
            return capacity;
        }
        
        
        public virtual int CalculateCurrentAmount(string resource)
        {
            // Sums the stock held inside instances whose template, at their clamped level, names
            // the resource. The warehouse amount is not included.
            int current = 0;
            object buildingsIterator_hx = new _StringMap.StringMapValueIterator(((StringMap) (this.buildings_data) ));
            while (Runtime.toBool(Runtime.callField(buildingsIterator_hx, "hasNext", 407283053, ((Array) (null) ))))
            {
                global::zaltanix.buildings.BuildingDynamicModel it_hx = ((global::zaltanix.buildings.BuildingDynamicModel) (Runtime.callField(buildingsIterator_hx, "next", 1224901875, ((Array) (null) ))) );
                BuildingStaticModel staticModel_hx = this.GetTemplate(it_hx.templateId);
                int staticModelLevel_hx = it_hx.level;
                if (staticModelLevel_hx < 0)
                {
                    staticModelLevel_hx = 0;
                }
                // Clamped by the length of resource_storage. Unlike the capacity sums, instances
                // at level -1 are included here through index 0.
                if (staticModelLevel_hx >= (staticModel_hx.resource_storage.Length - 1))
                {
                    staticModelLevel_hx = (staticModel_hx.resource_storage.Length - 1);
                }
                if (string.Equals(staticModel_hx.resource_produced[staticModelLevel_hx], resource))
                {
                    current += it_hx.storedResources;
                }
            }
            return current;
        }
        
        
        public virtual int ProduceResources(string id)
        {
            // Records by default.
            return this.ProduceResourcesInternal(id, ((object) (true) ));
        }
        
        
        public virtual int ProduceResourcesInternal(string id, object recordOperation)
        {
            // Moves a building's accrued production into its own storage, capped by that storage.
            // The part not stored is carried forward by moving lastProductionTime back.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return 0;
            }
            //If not try to fetch the static template in templates
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return 0;
            }
            // This path handles only templates with produce_when_full set. The others go through
            // ProduceCombinedResourcesInternal, which refuses these.
            if (!template.produce_when_full)
            {
                this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
                return 0;
            }
            // No production while in construction or before the first build completes.
            if ((data.bIsBuilding == 1) || (data.level < 0))
            {
                this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
                return 0;
            }
            //Adjust level
            int level = data.level;
            // The level is clamped to the production array for the lookups below.
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            int producedAmount = 0;
            // A building without positive production at this level reports no production.
            if (template.resource_production[data.level] <= 0)
            {
                this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
                return 0;
            }
            // Gross output since lastProductionTime, including any boost bonus, as a double.
            double production = BuildingsController.CalculateProduction(((double) (template.resource_production[level]) ), data.lastProductionTime, data.boostStartTime, template.boost_duration, template.boost_factor, this.time);
            // Zero or negative output, for example when no time has passed, is not an error. This
            // path writes a success record with amount 0 whatever the record flag says. It leaves
            // lastProductionTime unchanged, so time keeps accruing.
            if (production <= 0)
            {
                //Doesn't mean it's invalid, just happened too soon to produce
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                record.amounts[0] = producedAmount;
                this.lastOperation = record;
                return 0;
            }
            // Whole units only; the fraction is carried below.
            producedAmount = ((int) (Math.Floor(production)) );
            // Capped by free storage. Example: storage 1000 with 995 stored allows 5 of a floored
            // 10.
            producedAmount = ((int) (global::System.Math.Min(((double) (producedAmount) ), ((double) (template.resource_storage[level] - data.storedResources))) ));
            data.storedResources += producedAmount;
            // Output not stored, whole or fractional, becomes time: lastProductionTime moves back
            // by the seconds that amount would take at this rate. Example: 1800 per hour is 0.5
            // per second, or 2 seconds per unit. Production 10.5 with 5 stored leaves 5.5, which
            // gives 11 seconds.
            double remain = production - producedAmount;
            double producedPerSecond = (template.resource_production[level] / ((double) (3600)));
            // Seconds per unit, rounded up. Example: 1800 per hour gives 2.
            int idealSeconds = ((int) (Math.Ceiling(1 / ((double) (producedPerSecond)))) );
            int secondsRemain = ((int) (Math.Floor(remain * idealSeconds)) );
            // Moving the time back keeps the unstored output to be produced again on a later call,
            // rather than dropping it.
            data.lastProductionTime = (this.time - secondsRemain);
            // Refreshes the boost state after production, without recording.
            this.UpdateBoostStateInternal(id, ((object) (false) ));
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                // amounts[0] holds the template's hourly rate at this level. The stored amount is
                // what the method returns.
                record.amounts[0] = template.resource_production[level];
                this.lastOperation = record;
            }
            return producedAmount;
        }
        
        
        public virtual int ProduceCombinedResources(string id)
        {
            // Records by default.
            return this.ProduceCombinedResourcesInternal(id, ((object) (true) ));
        }
        
        
        public virtual int ProduceCombinedResourcesInternal(string id, object recordOperation)
        {
            // Production for templates without produce_when_full. Here the cap counts the
            // warehouse amount plus the building's stock, not the building's stock alone.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return 0;
            }
            if ((data.level < 0) || (data.bIsBuilding == 1))
            {
                // Unbuilt or constructing instances produce nothing.
                this.lastOperation = this.GenerateInvalidStateError(id, data.templateId);
                return 0;
            }
            //If not try to fetch the static template in templates
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return 0;
            }
            //Adjust level
            int level = data.level;
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            int producedAmount = 0;
            // No positive hourly rate at this level means there is nothing to produce.
            if (template.resource_production[level] <= 0)
            {
                this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
                return 0;
            }
            // Templates with produce_when_full set belong to ProduceResourcesInternal.
            if (template.produce_when_full)
            {
                this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
                return 0;
            }
            double production = BuildingsController.CalculateProduction(((double) (template.resource_production[level]) ), data.lastProductionTime, data.boostStartTime, template.boost_duration, template.boost_factor, this.time);
            // Zero or negative output writes a success record whatever the record flag says. Its
            // amounts[0] holds the hourly rate, and lastProductionTime is left unchanged.
            if (production <= 0)
            {
                //Doesn't mean it's invalid, just happened too soon to produce
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[data.level];
                record.amounts[0] = template.resource_production[data.level];
                this.lastOperation = record;
                return 0;
            }
            // Whole units; the fraction is carried below when something is stored.
            producedAmount = ((int) (Math.Floor(production)) );
            //Check how much production we can add
            int globalHas = this.resources.Get(template.resource_produced[level]);
            int globalWith = globalHas + data.storedResources;
            int globalMax = template.resource_storage[level] - globalWith;
            producedAmount = ((int) (global::System.Math.Min(((double) (producedAmount) ), ((double) (globalMax))) ));
            // When nothing fits, lastProductionTime stays where it is, so the elapsed time is kept
            // for a later call.
            if (producedAmount > 0)
            {
                data.storedResources += producedAmount;
                double remain = production - producedAmount;
                double producedPerSecond = (template.resource_production[level] / ((double) (3600)));
                int idealSeconds = ((int) (Math.Ceiling(1 / ((double) (producedPerSecond)))) );
                int secondsRemain = ((int) (Math.Floor(remain * idealSeconds)) );
                // Same time carry as ProduceResourcesInternal: unstored output moves
                // lastProductionTime back by its seconds.
                data.lastProductionTime = (this.time - secondsRemain);
            }
            // The boost state is refreshed without recording.
            this.UpdateBoostStateInternal(id, ((object) (false) ));
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                record.amounts[0] = producedAmount;
                this.lastOperation = record;
            }
            return producedAmount;
        }
        
        
        public virtual bool UpdateLastProductionTime(string id)
        {
            // Records by default.
            return this.UpdateLastProductionTimeInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool UpdateLastProductionTimeInternal(string id, object recordOperation)
        {
            // Restarts production counting at the current time without producing anything, which
            // drops any output accrued since lastProductionTime.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            int producedAmount = 0;
            int level = data.level;
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            // Only buildings with positive production at their level have a production time to
            // reset.
            if (template.resource_production[level] <= 0)
            {
                this.lastOperation = this.GenerateNoProductionError(id, data.templateId, this.time);
                return false;
            }
            data.lastProductionTime = this.time;
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                record.amounts[0] = template.resource_production[level];
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual int CollectResources(string id)
        {
            // Records by default.
            return this.CollectResourcesInternal(id, ((object) (true) ));
        }
        
        
        public virtual int CollectResourcesInternal(string id, object recordOperation)
        {
            // Moves everything a building holds into the warehouse and returns the amount.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingStaticModel template = null;
            BuildingDynamicModel data = null;
            int finalAmount = 0;
            data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return 0;
            }
            //If not try to fetch the static template in templates
            template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return 0;
            }
            //Adjust level value to fetch correct template
            int level = data.level;
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            // The whole stock is taken and the building is emptied. RemoveResourcesInternal is the
            // one that takes part of it.
            finalAmount = data.storedResources;
            data.storedResources = 0;
            // When the building's own storage was full, production had stopped, so its time
            // restarts now. The full period does not count toward more output. Example: storage
            // 100 with 100 held resets the time, and 99 held does not.
            if (template.produce_when_full)
            {
                if (finalAmount >= template.resource_storage[level])
                {
                    data.lastProductionTime = this.time;
                }
            }
            else if ((finalAmount + this.resources.Get(template.resource_produced[level])) >= template.resource_storage[level])
            {
                // For warehouse-capped templates, the full test uses the building's stock plus the
                // warehouse amount before this deposit.
                data.lastProductionTime = this.time;
            }
            // The deposit comes after the full tests, so those tests see the warehouse amount
            // without this collection.
            this.resources.Store(template.resource_produced[level], finalAmount);
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                record.amounts[0] = finalAmount;
                this.lastOperation = record;
            }
            return finalAmount;
        }
        
        
        public virtual int RemoveResources(string id, int amount)
        {
            // Records by default.
            return this.RemoveResourcesInternal(id, amount, ((object) (true) ));
        }
        
        
        public virtual int RemoveResourcesInternal(string id, int amount, object recordOperation)
        {
            // Takes up to the given amount from a building's stock without sending it to the
            // warehouse.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            int finalAmount = 0;
            BuildingStaticModel template = null;
            BuildingDynamicModel data = null;
            data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return 0;
            }
            //If not try to fetch the static template in templates
            template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return 0;
            }
            //Adjust level value to fetch correct template
            int level = data.level;
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            // A request above the stock is cut down to the stock. Example: a stock of 40 and a
            // request of 60 removes 40.
            if (amount > data.storedResources)
            {
                finalAmount = data.storedResources;
            }
            else
            {
                finalAmount = amount;
            }
            data.storedResources -= finalAmount;
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = template.resource_produced[level];
                // Recorded as a negative amount to mark a removal.
                record.amounts[0] = -finalAmount;
                this.lastOperation = record;
            }
            return finalAmount;
        }
        
        
        public virtual bool BoostProduction(string id)
        {
            // Records by default.
            return this.BoostProductionInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool BoostProductionInternal(string id, object recordOperation)
        {
            // Starts a boost for premium currency. CalculateProduction then adds the bonus over
            // the boost window.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            // A running boost cannot be restarted. UpdateBoostStateInternal clears the flag once
            // it ends.
            if (data.bIsBoosted == 1)
            {
                this.lastOperation = this.GenerateInvalidOperationError(id, data.templateId, this.time);
                return false;
            }
            int level = data.level;
            if (level < 0)
            {
                level = 0;
            }
            if (level > (template.resource_production.Length - 1))
            {
                level = (template.resource_production.Length - 1);
            }
            // The price is boost_cost at the clamped level, checked against the warehouse premium
            // balance.
            bool enoughResources = this.resources.GetPremium() >= template.boost_cost[level];
            if (!enoughResources)
            {
                this.lastOperation = this.GenerateNoResourcesError(id, data.templateId, this.time);
                return false;
            }
            // The boost window starts now and lasts template.boost_duration seconds.
            data.boostStartTime = this.time;
            data.bIsBoosted = 1;
            // The premium is spent only after the check passed, so a refused boost costs nothing.
            this.resources.Spend(this.resources.GetPremiumId(), template.boost_cost[level]);
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                record.resources[0] = this.resources.GetPremiumId();
                record.amounts[0] = template.boost_cost[level];
                this.lastOperation = record;
            }
            return true;
        }
        
        
        public virtual int CalculateRemainingBoostTime(string id)
        {
            // Seconds left in the boost window, computed from boostStartTime whether or not the
            // flag is set. The result is never negative, and 0 is also returned for a missing
            // instance or template.
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return 0;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return 0;
            }
            // Example: boost start 1000, duration 3600, time 4000 leaves 600.
            int boostEndTime = data.boostStartTime + template.boost_duration;
            int remainingBoostTime = boostEndTime - this.time;
            if (remainingBoostTime < 0)
            {
                return 0;
            }
            return remainingBoostTime;
        }
        
        
        public virtual bool UpdateBoostState(string id)
        {
            // Records by default.
            return this.UpdateBoostStateInternal(id, ((object) (true) ));
        }
        
        
        public virtual bool UpdateBoostStateInternal(string id, object recordOperation)
        {
            // Clears an expired or interrupted boost and reports whether it is still active.
            // BuildInternal, BuildInstantlyInternal and the production methods call it with false.
            bool doRecord = ((recordOperation == null) ? (true) : Runtime.toBool(recordOperation));
            BuildingDynamicModel data = this.GetData(id);
            if (data == null)
            {
                this.lastOperation = this.GenerateMissingDataError(id, this.time);
                return false;
            }
            BuildingStaticModel template = this.GetTemplate(data.templateId);
            if (template == null)
            {
                this.lastOperation = this.GenerateMissingTemplateError(data.templateId, this.time);
                return false;
            }
            if (data.bIsBoosted == 1)
            {
                // The boost expires only strictly after the end time. At exactly start plus
                // duration, it still counts as active.
                bool ended = this.time > (data.boostStartTime + template.boost_duration);
                if (ended)
                {
                    data.bIsBoosted = 0;
                }
                // Construction ends a boost, which is how BuildInternal clears one when a build
                // starts.
                if (data.bIsBuilding == 1)
                {
                    data.bIsBoosted = 0;
                }
            }
            if (doRecord)
            {
                BuildingOperationRecord record = new BuildingOperationRecord();
                record.time = this.time;
                record.success = true;
                record.errorCode = ErrorCodes.BuildingsNone;
                record.buildingDataId = id;
                record.buildingTemplateId = data.templateId;
                this.lastOperation = record;
            }
            // True only while the flag survives both tests.
            return data.bIsBoosted == 1;
        }
        
        
        public virtual BuildingOperationRecord GenerateMissingTemplateError(string templateId, int time)
        {
            // Each error builder returns a failed record with an error code, a message naming the
            // ids, and a time. The callers store it in lastOperation.
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat("Missing template with id ", templateId), errorCode = ErrorCodes.BuildingsInvalidTemplateId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateMissingDataError(string dataId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat("Missing instance with id ", dataId), errorCode = ErrorCodes.BuildingsInvalidInstanceId, buildingDataId = dataId};
        }
        
        
        public virtual BuildingOperationRecord GenerateMissingMainBuildingError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat("Missing main building to build ", dataId), " with template "), templateId), errorCode = ErrorCodes.BuildingsMainBuildingMissing, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateMaxQuantityReachedError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat("Max amount of buildings of type ", templateId), " when building "), dataId), errorCode = ErrorCodes.BuildingsMaxQuantityReached, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateInvalidDefinitionError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat("Building construction definition with template ", templateId), " is invalid."), errorCode = ErrorCodes.BuildingsInvalidDefinition, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateMaxLevelReachedError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Building ", dataId), " with template "), templateId), " has reached max level."), errorCode = ErrorCodes.BuildingsMaxLevelReached, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateNoResourcesError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat("Not enough resource to build ", dataId), " with template "), templateId), errorCode = ErrorCodes.BuildingsNoResources, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateNoProductionError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Building ", dataId), " with template "), templateId), " has no production defined."), errorCode = ErrorCodes.BuildingsNoProduction, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateInvalidOperationError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat("Invalid operation over ", dataId), " with template "), templateId), errorCode = ErrorCodes.BuildingsInvalidOperation, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateInvalidMainBuildingLevelError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat("Main building level requirement not met by ", dataId), " with template "), templateId), errorCode = ErrorCodes.BuildingsInvalidMainBuildingLevel, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateInvalidIdError(string id)
        {
            // There is no time parameter here, so the initializer's time comes from the
            // controller's time field.
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat("Id ", id), " is not valid for new buildings. It should contain at least a letter."), errorCode = ErrorCodes.BuildingsInvalidId, buildingDataId = id};
        }
        
        
        public virtual BuildingOperationRecord GenerateIdUsedError(string id)
        {
            // Also stamped with the controller's own time field.
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat("Id ", id), " is already in use by another building. Use unique Ids."), errorCode = ErrorCodes.BuildingUsedId, buildingDataId = id};
        }
        
        
        public virtual BuildingOperationRecord GenerateInvalidStateError(string dataId, string templateId)
        {
            // Also stamped with the controller's time field, since callers pass no time.
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Building ", dataId), " with template "), templateId), " is in a state where the operation can't be performed."), errorCode = ErrorCodes.BuildingStateInvalid, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateWorkerNotAvailableError(string dataId, string templateId, int time)
        {
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("Building ", dataId), " with template "), templateId), " needs a worker but there is none available."), errorCode = ErrorCodes.BuildingsWorkerNotAvailable, buildingDataId = dataId, buildingTemplateId = templateId};
        }
        
        
        public virtual BuildingOperationRecord GenerateAllWorkersUsedError(int currentWorkersUsed, int workersCapacity, int workersInResources)
        {
            // Reports the count as "used/capacity", plus the warehouse amount. The ids are empty
            // strings, since no single building is named.
            return new BuildingOperationRecord{time = time, success = false, message = Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat(Runtime.concat("There are ", Runtime.toString(((object) (currentWorkersUsed) ))), "/"), Runtime.toString(((object) (workersCapacity) ))), " workers being used, so no more workers can be used. (Workers in resources = "), Runtime.toString(((object) (workersInResources) ))), errorCode = ErrorCodes.BuildingsMaxWorkersUsed, buildingDataId = global::System.String.Empty, buildingTemplateId = global::System.String.Empty};
        }
        
        
        /// <summary>
        /// Numeric field writes from the Haxe runtime. Only time is handled here, with the double
        /// truncated to int; other names go to the base class.
        /// </summary>
        public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
        {
            switch (hash)
            {
                case 1291635725:
                {
                    this.time = ((int) (value) );
                    return value;
                }
                
                default:
                {
                    return base.__hx_setField_f(field, hash, value, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Dynamic field writes by name hash, covering the seven data fields with casts. A value of
        /// the wrong reference type fails its cast. Unknown hashes go to the base class.
        /// </summary>
        public override object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            switch (hash)
            {
                case 511270641:
                {
                    this.lastOperation = ((BuildingOperationRecord) (value) );
                    return value;
                }
                
                
                case 967890917:
                {
                    this.resources = ((ResourcesWarehouse) (value) );
                    return value;
                }
                
                
                case 1291635725:
                {
                    // Runtime.toInt accepts a boxed number of any kind before the value is stored
                    // as int.
                    this.time = ((int) (global::haxe.lang.Runtime.toInt(value)) );
                    return value;
                }
                
                
                case 745957312:
                {
                    this.main_building_id = global::haxe.lang.Runtime.toString(value);
                    return value;
                }
                
                
                case 220211534:
                {
                    this.buildings_type_quantities = ((StringMap) (value) );
                    return value;
                }
                
                
                case 504767018:
                {
                    this.buildings_data = ((StringMap) (value) );
                    return value;
                }
                
                
                case 1598881529:
                {
                    this.buildings_templates = ((StringMap) (value) );
                    return value;
                }
                
                
                default:
                {
                    return base.__hx_setField(field, hash, value, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Dynamic reads by name hash. Method names return a Closure bound to this instance, field
        /// names return the current value, and unknown hashes go to the base class.
        /// </summary>
        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            switch (hash)
            {
                // Each closure carries the same name and hash as the matching case in
                // __hx_invokeField.
                case 356314178:
                {
                    return new Closure(this, "GenerateAllWorkersUsedError", 356314178);
                }
                
                
                case 546998911:
                {
                    return new Closure(this, "GenerateWorkerNotAvailableError", 546998911);
                }
                
                
                case 1724487353:
                {
                    return new Closure(this, "GenerateInvalidStateError", 1724487353);
                }
                
                
                case 748609435:
                {
                    return new Closure(this, "GenerateIdUsedError", 748609435);
                }
                
                
                case 1479059947:
                {
                    return new Closure(this, "GenerateInvalidIdError", 1479059947);
                }
                
                
                case 178786195:
                {
                    return new Closure(this, "GenerateInvalidMainBuildingLevelError", 178786195);
                }
                
                
                case 954679779:
                {
                    return new Closure(this, "GenerateInvalidOperationError", 954679779);
                }
                
                
                case 1001725113:
                {
                    return new Closure(this, "GenerateNoProductionError", 1001725113);
                }
                
                
                case 981457721:
                {
                    return new Closure(this, "GenerateNoResourcesError", 981457721);
                }
                
                
                case 389403691:
                {
                    return new Closure(this, "GenerateMaxLevelReachedError", 389403691);
                }
                
                
                case 1773151027:
                {
                    return new Closure(this, "GenerateInvalidDefinitionError", 1773151027);
                }
                
                
                case 108044272:
                {
                    return new Closure(this, "GenerateMaxQuantityReachedError", 108044272);
                }
                
                
                case 1437833450:
                {
                    return new Closure(this, "GenerateMissingMainBuildingError", 1437833450);
                }
                
                
                case 728564333:
                {
                    return new Closure(this, "GenerateMissingDataError", 728564333);
                }
                
                
                case 599833053:
                {
                    return new Closure(this, "GenerateMissingTemplateError", 599833053);
                }
                
                
                case 1262132692:
                {
                    return new Closure(this, "UpdateBoostStateInternal", 1262132692);
                }
                
                
                case 1790421879:
                {
                    return new Closure(this, "UpdateBoostState", 1790421879);
                }
                
                
                case 578804192:
                {
                    return new Closure(this, "CalculateRemainingBoostTime", 578804192);
                }
                
                
                case 1011188281:
                {
                    return new Closure(this, "BoostProductionInternal", 1011188281);
                }
                
                
                case 632627932:
                {
                    return new Closure(this, "BoostProduction", 632627932);
                }
                
                
                case 582674238:
                {
                    return new Closure(this, "RemoveResourcesInternal", 582674238);
                }
                
                
                case 1532721889:
                {
                    return new Closure(this, "RemoveResources", 1532721889);
                }
                
                
                case 483852120:
                {
                    return new Closure(this, "CollectResourcesInternal", 483852120);
                }
                
                
                case 215279867:
                {
                    return new Closure(this, "CollectResources", 215279867);
                }
                
                
                case 1770415234:
                {
                    return new Closure(this, "UpdateLastProductionTimeInternal", 1770415234);
                }
                
                
                case 1480987685:
                {
                    return new Closure(this, "UpdateLastProductionTime", 1480987685);
                }
                
                
                case 1255560797:
                {
                    return new Closure(this, "ProduceCombinedResourcesInternal", 1255560797);
                }
                
                
                case 901985024:
                {
                    return new Closure(this, "ProduceCombinedResources", 901985024);
                }
                
                
                case 1854255394:
                {
                    return new Closure(this, "ProduceResourcesInternal", 1854255394);
                }
                
                
                case 1524089029:
                {
                    return new Closure(this, "ProduceResources", 1524089029);
                }
                
                
                case 1232214475:
                {
                    return new Closure(this, "CalculateCurrentAmount", 1232214475);
                }
                
                
                case 1829259352:
                {
                    return new Closure(this, "CalculateMaxCapacity", 1829259352);
                }
                
                
                case 2064048695:
                {
                    return new Closure(this, "DestroyInternal", 2064048695);
                }
                
                
                case 1909937370:
                {
                    return new Closure(this, "Destroy", 1909937370);
                }
                
                
                case 1783255697:
                {
                    return new Closure(this, "CancelBuildInternal", 1783255697);
                }
                
                
                case 1027988276:
                {
                    return new Closure(this, "CancelBuild", 1027988276);
                }
                
                
                case 1192687824:
                {
                    return new Closure(this, "FinishBuildInstantlyInternal", 1192687824);
                }
                
                
                case 549628531:
                {
                    return new Closure(this, "FinishBuildInstantly", 549628531);
                }
                
                
                case 1388276760:
                {
                    return new Closure(this, "FinishBuildInternal", 1388276760);
                }
                
                
                case 1176671675:
                {
                    return new Closure(this, "FinishBuild", 1176671675);
                }
                
                
                case 1619880168:
                {
                    return new Closure(this, "CalculateFinishPremiumCostInternal", 1619880168);
                }
                
                
                case 1094664843:
                {
                    return new Closure(this, "CalculateFinishPremiumCost", 1094664843);
                }
                
                
                case 117903481:
                {
                    return new Closure(this, "CalculateBuildPremiumCostInternal", 117903481);
                }
                
                
                case 354316572:
                {
                    return new Closure(this, "CalculateBuildPremiumCost", 354316572);
                }
                
                
                case 769503199:
                {
                    return new Closure(this, "CalculateCreatePremiumCostInternal", 769503199);
                }
                
                
                case 1733573250:
                {
                    return new Closure(this, "CalculateCreatePremiumCost", 1733573250);
                }
                
                
                case 41253720:
                {
                    return new Closure(this, "CalculateBuildRemainingTimeInternal", 41253720);
                }
                
                
                case 1905747195:
                {
                    return new Closure(this, "CalculateBuildRemainingTime", 1905747195);
                }
                
                
                case 1778041215:
                {
                    return new Closure(this, "CheckBuildCompletionInternal", 1778041215);
                }
                
                
                case 188132386:
                {
                    return new Closure(this, "CheckBuildCompletion", 188132386);
                }
                
                
                case 832647675:
                {
                    return new Closure(this, "HasEnoughResources", 832647675);
                }
                
                
                case 432805405:
                {
                    return new Closure(this, "BuildInstantlyInternal", 432805405);
                }
                
                
                case 1897083584:
                {
                    return new Closure(this, "BuildInstantly", 1897083584);
                }
                
                
                case 1798777963:
                {
                    return new Closure(this, "BuildInternal", 1798777963);
                }
                
                
                case 1310214926:
                {
                    return new Closure(this, "Build", 1310214926);
                }
                
                
                case 1656067663:
                {
                    return new Closure(this, "CreateInstantlyInternal", 1656067663);
                }
                
                
                case 1286090994:
                {
                    return new Closure(this, "CreateInstantly", 1286090994);
                }
                
                
                case 621181561:
                {
                    return new Closure(this, "CreateInternal", 621181561);
                }
                
                
                case 816044828:
                {
                    return new Closure(this, "Create", 816044828);
                }
                
                
                case 782420704:
                {
                    return new Closure(this, "GetMainBuildingRequirement", 782420704);
                }
                
                
                case 1511312483:
                {
                    return new Closure(this, "CanBeBuiltByResources", 1511312483);
                }
                
                
                case 945255170:
                {
                    return new Closure(this, "CanBeBuiltByLevel", 945255170);
                }
                
                
                case 1659825357:
                {
                    return new Closure(this, "CanBeBuiltByQuantity", 1659825357);
                }
                
                
                case 1457950892:
                {
                    return new Closure(this, "RequiresWorker", 1457950892);
                }
                
                
                case 2062487146:
                {
                    return new Closure(this, "FreeWorker", 2062487146);
                }
                
                
                case 570138629:
                {
                    return new Closure(this, "UseWorker", 570138629);
                }
                
                
                case 2043571329:
                {
                    return new Closure(this, "IsWorkerAvailable", 2043571329);
                }
                
                
                case 16869715:
                {
                    return new Closure(this, "CalculateWorkersInUse", 16869715);
                }
                
                
                case 716182462:
                {
                    return new Closure(this, "CalculateWorkerCapacity", 716182462);
                }
                
                
                case 1656466052:
                {
                    return new Closure(this, "IsIdAvailable", 1656466052);
                }
                
                
                case 240011533:
                {
                    return new Closure(this, "IsValidId", 240011533);
                }
                
                
                case 2086845142:
                {
                    return new Closure(this, "UpdateTime", 2086845142);
                }
                
                
                case 542331863:
                {
                    return new Closure(this, "TemplatesList", 542331863);
                }


                case 909350062:
                {
                    return new Closure(this, "RemoveData", 909350062);
                }
                
                
                case 1647783360:
                {
                    return new Closure(this, "GetData", 1647783360);
                }
                
                
                case 913195728:
                {
                    return new Closure(this, "GetTemplate", 913195728);
                }
                
                
                case 1841088930:
                {
                    return new Closure(this, "QuantityOf", 1841088930);
                }
                
                
                case 1429782220:
                {
                    return new Closure(this, "SetData", 1429782220);
                }
                
                
                case 2131056407:
                {
                    return new Closure(this, "SetTemplates", 2131056407);
                }
                
                
                case 1475812919:
                {
                    return new Closure(this, "ClearData", 1475812919);
                }
                
                
                case 2063479756:
                {
                    return new Closure(this, "ClearTemplates", 2063479756);
                }
                
                
                case 1535697261:
                {
                    return new Closure(this, "Clear", 1535697261);
                }
                
                
                case 815032112:
                {
                    return new Closure(this, "Init", 815032112);
                }

                // From here on the cases return field values rather than closures.
                case 511270641:
                {
                    return this.lastOperation;
                }
                
                
                case 967890917:
                {
                    return this.resources;
                }
                
                
                case 1291635725:
                {
                    // The int time is boxed as object.
                    return this.time;
                }
                
                
                case 745957312:
                {
                    return this.main_building_id;
                }
                
                
                case 220211534:
                {
                    return this.buildings_type_quantities;
                }
                
                
                case 504767018:
                {
                    return this.buildings_data;
                }
                
                
                case 1598881529:
                {
                    return this.buildings_templates;
                }
                
                
                default:
                {
                    // Unknown names fall through to the base class, which decides whether to throw
                    // according to throwErrors.
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Numeric reads, where time comes back as a double without boxing.
        /// </summary>
        public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
        {
            switch (hash)
            {
                case 1291635725:
                {
                    return ((double) (this.time) );
                }
                
                default:
                {
                    return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
                }
                
            }
        }
        
        
        /// <summary>
        /// Dynamic method calls by name hash. Arguments are unboxed from dynargs in declaration
        /// order. The optional flags are passed through as objects, so a null flag takes the
        /// method's default.
        /// </summary>
        public override object __hx_invokeField(string field, int hash, Array dynargs)
        {
            switch (hash)
            {
                case 356314178:
                {
                    return this.GenerateAllWorkersUsedError(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 546998911:
                {
                    return this.GenerateWorkerNotAvailableError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 1724487353:
                {
                    return this.GenerateInvalidStateError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]));
                }
                
                
                case 748609435:
                {
                    return this.GenerateIdUsedError(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1479059947:
                {
                    return this.GenerateInvalidIdError(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 178786195:
                {
                    return this.GenerateInvalidMainBuildingLevelError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 954679779:
                {
                    return this.GenerateInvalidOperationError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 1001725113:
                {
                    return this.GenerateNoProductionError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 981457721:
                {
                    return this.GenerateNoResourcesError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 389403691:
                {
                    return this.GenerateMaxLevelReachedError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 1773151027:
                {
                    return this.GenerateInvalidDefinitionError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 108044272:
                {
                    return this.GenerateMaxQuantityReachedError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 1437833450:
                {
                    return this.GenerateMissingMainBuildingError(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[2])) ));
                }
                
                
                case 728564333:
                {
                    return this.GenerateMissingDataError(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 599833053:
                {
                    return this.GenerateMissingTemplateError(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 1262132692:
                {
                    return this.UpdateBoostStateInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1790421879:
                {
                    return this.UpdateBoostState(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 578804192:
                {
                    return this.CalculateRemainingBoostTime(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1011188281:
                {
                    return this.BoostProductionInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 632627932:
                {
                    return this.BoostProduction(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 582674238:
                {
                    return this.RemoveResourcesInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 1532721889:
                {
                    return this.RemoveResources(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 483852120:
                {
                    return this.CollectResourcesInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 215279867:
                {
                    return this.CollectResources(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1770415234:
                {
                    return this.UpdateLastProductionTimeInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1480987685:
                {
                    return this.UpdateLastProductionTime(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1255560797:
                {
                    return this.ProduceCombinedResourcesInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 901985024:
                {
                    return this.ProduceCombinedResources(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1854255394:
                {
                    return this.ProduceResourcesInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1524089029:
                {
                    return this.ProduceResources(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1232214475:
                {
                    return this.CalculateCurrentAmount(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1829259352:
                {
                    return this.CalculateMaxCapacity(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 2064048695:
                {
                    return this.DestroyInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1909937370:
                {
                    return this.Destroy(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1783255697:
                {
                    return this.CancelBuildInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1027988276:
                {
                    return this.CancelBuild(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1192687824:
                {
                    return this.FinishBuildInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1], dynargs[2]);
                }
                
                
                case 549628531:
                {
                    return this.FinishBuildInstantly(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1388276760:
                {
                    return this.FinishBuildInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1176671675:
                {
                    return this.FinishBuild(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1619880168:
                {
                    return this.CalculateFinishPremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 1094664843:
                {
                    return this.CalculateFinishPremiumCost(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 117903481:
                {
                    return this.CalculateBuildPremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 354316572:
                {
                    return this.CalculateBuildPremiumCost(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 769503199:
                {
                    return this.CalculateCreatePremiumCostInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 1733573250:
                {
                    return this.CalculateCreatePremiumCost(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 41253720:
                {
                    return this.CalculateBuildRemainingTimeInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 1905747195:
                {
                    return this.CalculateBuildRemainingTime(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 1778041215:
                {
                    return this.CheckBuildCompletionInternal(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 188132386:
                {
                    return this.CheckBuildCompletion(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 832647675:
                {
                    return this.HasEnoughResources(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 432805405:
                {
                    return this.BuildInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2], dynargs[3]);
                }
                
                
                case 1897083584:
                {
                    return this.BuildInstantly(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 1798777963:
                {
                    return this.BuildInternal(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2], dynargs[3]);
                }
                
                
                case 1310214926:
                {
                    return this.Build(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ), dynargs[2]);
                }
                
                
                case 1656067663:
                {
                    return this.CreateInstantlyInternal(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2], dynargs[3]);
                }
                
                
                case 1286090994:
                {
                    return this.CreateInstantly(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2]);
                }
                
                
                case 621181561:
                {
                    return this.CreateInternal(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2], dynargs[3]);
                }
                
                
                case 816044828:
                {
                    return this.Create(global::haxe.lang.Runtime.toString(dynargs[0]), global::haxe.lang.Runtime.toString(dynargs[1]), dynargs[2]);
                }
                
                
                case 782420704:
                {
                    return this.GetMainBuildingRequirement(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 1511312483:
                {
                    return this.CanBeBuiltByResources(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 945255170:
                {
                    return this.CanBeBuiltByLevel(global::haxe.lang.Runtime.toString(dynargs[0]), ((int) (global::haxe.lang.Runtime.toInt(dynargs[1])) ));
                }
                
                
                case 1659825357:
                {
                    return this.CanBeBuiltByQuantity(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1457950892:
                {
                    return this.RequiresWorker(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                // Void methods break out of the switch and reach the null return at the end.
                case 2062487146:
                {
                    this.FreeWorker(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                
                
                case 570138629:
                {
                    this.UseWorker(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                
                
                case 2043571329:
                {
                    return this.IsWorkerAvailable(global::haxe.lang.Runtime.toString(dynargs[0]), dynargs[1]);
                }
                
                
                case 16869715:
                {
                    return this.CalculateWorkersInUse(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 716182462:
                {
                    return this.CalculateWorkerCapacity(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1656466052:
                {
                    return this.IsIdAvailable(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 240011533:
                {
                    return this.IsValidId(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 2086845142:
                {
                    this.UpdateTime(((int) (global::haxe.lang.Runtime.toInt(dynargs[0])) ));
                    break;
                }
                
                
                case 542331863:
                {
                    return this.TemplatesList();
                }
                
                
                case 909350062:
                {
                    this.RemoveData(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                
                
                case 1647783360:
                {
                    return this.GetData(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 913195728:
                {
                    return this.GetTemplate(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1841088930:
                {
                    return this.QuantityOf(global::haxe.lang.Runtime.toString(dynargs[0]));
                }
                
                
                case 1429782220:
                {
                    this.SetData(((Array) (dynargs[0]) ));
                    break;
                }
                
                
                case 2131056407:
                {
                    this.SetTemplates(((Array) (dynargs[0]) ));
                    break;
                }
                
                
                case 1475812919:
                {
                    this.ClearData();
                    break;
                }
                
                
                case 2063479756:
                {
                    this.ClearTemplates();
                    break;
                }
                
                
                case 1535697261:
                {
                    this.Clear();
                    break;
                }
                
                
                case 815032112:
                {
                    this.Init(global::haxe.lang.Runtime.toString(dynargs[0]));
                    break;
                }
                
                
                default:
                {
                    return base.__hx_invokeField(field, hash, dynargs);
                }
                
            }
            // Result for the void methods above.
            return null;
        }
        
        
        /// <summary>
        /// Lists the seven data field names for reflection, then adds the base class fields.
        /// </summary>
        public override void __hx_getFields(Array baseArr)
        {
            baseArr.push("lastOperation");
            baseArr.push("resources");
            baseArr.push("time");
            baseArr.push("main_building_id");
            baseArr.push("buildings_type_quantities");
            baseArr.push("buildings_data");
            baseArr.push("buildings_templates");
            base.__hx_getFields(baseArr);
        }


        /// <summary>
        /// The main building id.
        /// </summary>
        public string main_building_id;
        
        
        /// <summary>
        /// All building prefabs or templates that act as definitions
        /// </summary>
        public StringMap buildings_templates;
        
        
        /// <summary>
        /// All buildings currently built
        /// </summary>
        public StringMap buildings_data;
        
        
        /// <summary>
        /// Current number of buildings of each type.
        /// </summary>
        public StringMap buildings_type_quantities;
        
        
        /// <summary>
        /// Server time counted by seconds
        /// </summary>
        public int time;
        
        
        /// <summary>
        /// Resource warehouse, that is also contained by player.
        /// </summary>
        public ResourcesWarehouse resources;
        
        
        /// <summary>
        /// Metadata for last operation.
        /// </summary>
        public BuildingOperationRecord lastOperation;
    }
}
