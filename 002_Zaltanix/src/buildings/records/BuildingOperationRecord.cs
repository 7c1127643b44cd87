/*
 * Extends OperationRecord with a building's data and template ids, a resources array, an amounts
 * array and an xp count, and exposes them to the runtime's by-name field access. Each get or set
 * override switches on a field-name hash and handles this class's fields. Any other hash goes to
 * the base class, so other names behave as the parent defines. The numeric-only variants cover
 * just xp.
 */
using zaltanix.records;
using haxe.lang;
using haxe.root;

namespace zaltanix.buildings.records
{
	public class BuildingOperationRecord : OperationRecord {
		public string buildingDataId;
		public string buildingTemplateId;
		public Array resources;
		public Array amounts;
		public int xp;

		/// <summary>
		/// Skips field setup, so resources and amounts stay null here, unlike with the
		/// parameterless constructor.
		/// </summary>
		public BuildingOperationRecord( EmptyObject empty) : base(EmptyObject.EMPTY)
		{
		}

		public BuildingOperationRecord()	{
			__hx_ctor_zaltanix_buildings_records_BuildingOperationRecord(this);
		}

		/// <summary>
		/// Gives a record made by the parameterless constructor its own empty arrays, so neither
		/// list starts null.
		/// </summary>
		public static void __hx_ctor_zaltanix_buildings_records_BuildingOperationRecord(BuildingOperationRecord __hx_this)	{
			__hx_this.resources = new Array();
			__hx_this.amounts = new Array();
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)	{
			switch (hash) {
				case 26872:
				{
					// The cast truncates toward zero, so 2.9 stores 2, yet the original double is
					// what gets returned.
					this.xp = ((int) (value) );
					return value;
				}
				
				default:
				{
					return base.__hx_setField_f(field,hash,value,handleProperties);
				}
				
			}
		}


		public override object __hx_setField(string field, int hash, object value, bool handleProperties){
			switch (hash) {
				case 26872:
				{
					this.xp = Runtime.toInt(value);
					return value;
				}
				
				case 229411739:
				{
					// A direct cast, so a non-Array value throws InvalidCastException instead of
					// being converted.
					this.amounts = ((Array) (value) );
					return value;
				}
				
				case 967890917:
				{
					this.resources = ((Array) (value) );
					return value;
				}
				
				case 1693329993:
				{
					this.buildingTemplateId = Runtime.toString(value);
					return value;
				}
				
				case 78682681:
				{
					this.buildingDataId = Runtime.toString(value);
					return value;
				}
				
				default:
				{
					return base.__hx_setField(field,hash,value,handleProperties);
				}
				
			}
		}
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties){
			switch (hash) {
				case 26872:
				{
					return this.xp;
				}
				
				case 229411739:
				{
					return this.amounts;
				}
				
				case 967890917:
				{
					return this.resources;
				}
				
				case 1693329993:
				{
					return this.buildingTemplateId;
				}
				
				case 78682681:
				{
					return this.buildingDataId;
				}
				
				default:
				{
					return base.__hx_getField(field,hash,throwErrors,isCheck,handleProperties);
				}
				
			}
		}
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties){
			switch (hash) {
				case 26872:
				{
					return ((double) (this.xp) );
				}
				
				default:
				{
					return base.__hx_getField_f(field,hash,throwErrors,handleProperties);
				}
				
			}
		}
		
		public override void __hx_getFields(Array baseArr){
			// Lists this class's field names first; the base class then appends its own.
			baseArr.push("xp");
			baseArr.push("amounts");
			baseArr.push("resources");
			baseArr.push("buildingTemplateId");
			baseArr.push("buildingDataId");
			base.__hx_getFields(baseArr);
		}
	}
}
