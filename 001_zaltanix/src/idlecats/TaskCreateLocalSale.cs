/*
 * Task that sets up one local, day-long sale from a fixed sale tier in the player's dynamic model.
 * The chosen sale index and its start day are kept in PlayerPrefs. It moves to the next sale when
 * nothing is stored, when a day has passed since the stored start, or when the stored sale is out
 * of range or already present. The chosen sale is added to the dynamic model and registered in the
 * sales warehouse. A missing or empty tier ends the task without changes.
 */
using System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.corebase;
using zaltanix.coreserver.controllers;
using zaltanix.json;
using zaltanix.taskmanager;
using Zenject;


namespace zaltanix.idlecats
{
	public class TaskCreateLocalSale : Task
	{
	    [Inject] private GameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
	    [Inject] private ServerTimeController _serverTimeController;
        [Inject] private IJsonSystem _jsonSystem;
        [Inject] private IWarehouse<Zaltanix.Core.Game.Base.Model.Sales.ISale> _salesWarehouse;
        
        public const string LOCAL_SALE_TIER_ID = "CATS_SALE_TIER_2";
        
        private const string KEY_LAST_SALE_INDEX = "LastSaleIndex";
        private const string KEY_LAST_SALE_START_DATE = "LastSaleStartDate";

        /// <summary>
        /// Kept in PlayerPrefs; -1 means no sale has been chosen yet.
        /// </summary>
        public static int lastSaleIndex
        {
            get { return UnityEngine.PlayerPrefs.GetInt(KEY_LAST_SALE_INDEX, -1); }
            set { UnityEngine.PlayerPrefs.SetInt(KEY_LAST_SALE_INDEX, value); }
        }

        /// <summary>
        /// Start day, stored in PlayerPrefs as an int timestamp from ToTimestamp; -1 when unset.
        /// </summary>
        public static int lastSaleStartDate
        {
            get { return UnityEngine.PlayerPrefs.GetInt(KEY_LAST_SALE_START_DATE, -1); }
            set { UnityEngine.PlayerPrefs.SetInt(KEY_LAST_SALE_START_DATE, value); }
        }

        /// <summary>
        /// Moves the index on cyclically. For example, with 3 sales, -1 becomes 0 and 2 wraps to 0.
        /// The start date drops the time of day from currentDate.
        /// </summary>
        public static void SetNewSale(SaleTierStaticModel saleTierStaticModel, DateTime currentDate)
        {
            lastSaleIndex = (lastSaleIndex + 1) % saleTierStaticModel.sales.Length;
            lastSaleStartDate = currentDate.Date.ToTimestamp();
        }

	    protected override void DoStart()
	    {
	        SaleTierStaticModel saleTierStaticModel = _gameStaticModel.GetSaleTier(LOCAL_SALE_TIER_ID);
	        if (saleTierStaticModel == null || saleTierStaticModel.sales == null || saleTierStaticModel.sales.Length == 0)
	        {
	            Complete();
                return;
	        }
            
	        int currentLastSaleIndex = lastSaleIndex;
	        int currentLastSaleStartDate = lastSaleStartDate;

            bool forceSale = false;
	        
	        DateTime todayDate = _serverTimeController.GetServerTime();
            
	        // Any unset value forces a new sale on first use.
	        if (currentLastSaleStartDate < 0 || currentLastSaleIndex < 0)
	        {
	            forceSale = true;
	        }
	        else
	        {
	            DateTime lastSaleStartDate = currentLastSaleStartDate.ToDate().Date;
	            // A sale lasts one day from its start day, so from that day plus one onward the
	            // next sale is forced.
	            DateTime finishDate = lastSaleStartDate.AddDays(1);
	            if (todayDate >= finishDate)
	            {
	                forceSale = true;
	            }
	        }
            
	        // Each pass writes PlayerPrefs and reloads both locals. The loop also moves past a
	        // stored index that is beyond the tier's current length, and past sales the model
	        // already holds.
	        while (forceSale || currentLastSaleIndex >= saleTierStaticModel.sales.Length || _gameDynamicModel.GetSale(saleTierStaticModel.sales[currentLastSaleIndex]) != null)
	        {
	            forceSale = false;
	            SetNewSale(saleTierStaticModel, todayDate);
	            currentLastSaleIndex = lastSaleIndex;
	            currentLastSaleStartDate = lastSaleStartDate;
	        }

	        string saleId = saleTierStaticModel.sales[currentLastSaleIndex];
	        if (_gameDynamicModel.GetSale(saleId) != null)
	        {
	            Complete();
                return;
	        }
	        
	        SaleStaticModel saleStaticModel = _gameStaticModel.GetSale(saleId);
	        
	        Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel sale = new Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel();
            // An id with no static sale data still produces an entry, stored under id "-".
            if (saleStaticModel != null)
            {
                sale.id = saleStaticModel.id;
                sale.in_app = saleStaticModel.in_app;
                sale.sale_description = saleStaticModel.sale_description;
            }
            else
            {
                sale.id = "-";
            }
            
	        // Uses the stored start day; end_time is exactly one day later, from one start-day
	        // midnight to the next.
	        sale.start_time = currentLastSaleStartDate;
	        DateTime finishDateTime = sale.start_time.ToDate();
	        DateTime endDateTime = finishDateTime.AddDays(1);
            sale.end_time = endDateTime.ToTimestamp();

	        _gameDynamicModel.sales.Add(sale.id, sale);
                    
	        // Wraps the dynamic sale in a Sale, so warehouse consumers reach it through ISale
	        // under the sale's id.
	        Zaltanix.Core.Game.Base.Model.Sales.Sale saleBinding = new Zaltanix.Core.Game.Base.Model.Sales.Sale();
	        saleBinding.AssociateWith(sale);
	        _salesWarehouse.RegisterAndResolve(sale.id, (Zaltanix.Core.Game.Base.Model.Sales.ISale) saleBinding);
            
	        Complete();
	    }
	}
}
