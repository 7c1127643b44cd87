using System;
using haxe.lang;

namespace zaltanix.resources
{
    using StringMap = global::haxe.ds.StringMap;
    using Runtime = global::haxe.lang.Runtime;
    using Array = global::haxe.root.Array;

    /// <summary>
    /// Amounts of every resource, the premium resource, and what each resource costs in premium
    /// </summary>
    public class ResourcesWarehouse : HxObject
    {
        public ResourcesWarehouse()
        {
            zaltanix.resources.ResourcesWarehouse.__hx_ctor_zaltanix_resources_ResourcesWarehouse(this);
        }

        public static void __hx_ctor_zaltanix_resources_ResourcesWarehouse(ResourcesWarehouse __hx_this)
        {
            __hx_this.amounts = new StringMap();
            __hx_this.conversions = new StringMap();
        }


        /// <summary>
        /// Registers resource definitions (id, premium, premium_conversion = units of the resource worth one premium).
        /// </summary>
        public virtual void InitWithArray(Array resources)
        {
            int _g = 0;
            while (_g < resources.length)
            {
                object resource = resources[_g];
                ++_g;
                string id = Runtime.toString(Runtime.getField(resource, "id", 23515, true));
                if (Runtime.toBool(Runtime.getField(resource, "premium", 904397399, false)))
                {
                    this.premiumId = id;
                }
                if (!this.amounts.exists(id))
                {
                    this.amounts.set(id, ((object) (0) ));
                }
                this.conversions.set(id, Runtime.getField(resource, "premium_conversion", 1352867646, false));
            }
        }


        public virtual int Get(string id)
        {
            return Runtime.toInt(this.amounts.get(id));
        }


        public virtual void Set(string id, int amount)
        {
            this.amounts.set(id, ((object) (amount) ));
        }


        public virtual void Spend(string id, int amount)
        {
            this.Set(id, this.Get(id) - amount);
        }


        public virtual void Store(string id, int amount)
        {
            this.Set(id, this.Get(id) + amount);
        }


        public virtual int GetPremium()
        {
            return this.Get(this.premiumId);
        }


        public virtual string GetPremiumId()
        {
            return this.premiumId;
        }


        /// <summary>
        /// Premium needed to pay an amount of a resource ("time" in seconds too). Resources without a conversion cost nothing.
        /// </summary>
        public virtual int CalculateConversionToPremium(string id, int amount)
        {
            if (amount <= 0)
            {
                return 0;
            }
            if (string.Equals(id, this.premiumId))
            {
                return amount;
            }
            double rate = Runtime.toDouble(this.conversions.get(id));
            if (rate <= 0)
            {
                return 0;
            }
            return ((int) (Math.Ceiling(amount / rate)) );
        }


        public override object __hx_setField(string field, int hash, object value, bool handleProperties)
        {
            switch (hash)
            {
                case 28231186:
                {
                    this.premiumId = Runtime.toString(value);
                    return value;
                }

                case 817946781:
                {
                    this.conversions = ((StringMap) (value) );
                    return value;
                }

                case 229411739:
                {
                    this.amounts = ((StringMap) (value) );
                    return value;
                }

                default:
                {
                    return base.__hx_setField(field, hash, value, handleProperties);
                }

            }
        }


        public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
        {
            switch (hash)
            {
                case 28231186:
                {
                    return this.premiumId;
                }

                case 817946781:
                {
                    return this.conversions;
                }

                case 229411739:
                {
                    return this.amounts;
                }

                default:
                {
                    return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
                }

            }
        }


        public override void __hx_getFields(Array baseArr)
        {
            baseArr.push("premiumId");
            baseArr.push("conversions");
            baseArr.push("amounts");
            base.__hx_getFields(baseArr);
        }


        /// <summary>
        /// Amount of each resource by id
        /// </summary>
        public StringMap amounts;

        /// <summary>
        /// Units of each resource that one premium unit is worth
        /// </summary>
        public StringMap conversions;

        /// <summary>
        /// Id of the premium resource
        /// </summary>
        public string premiumId;
    }
}
