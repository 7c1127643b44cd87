/*
 * Works on the local user's model, which it reaches through the injected local user view. It reads
 * and changes resource counters and elo, which are held as reactive properties. It hands out
 * subscriptions to those values and keeps each one in a local list so that all of them can be
 * disposed together. It converts premium currency into another resource by sending a server
 * request and updating the local counters at the same time. It also looks up the player's level in
 * the character warehouse.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Kernel;
using zaltanix.core.model.character;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using UniRx;
using Zenject;

namespace zaltanix.corebase.user
{
    public class UserController : MonoController<UserModel, UserView>
    {
        [Inject]
        private IMessageBusGlobalSubscriber dispatcher;

        [Inject(Id = "localUserView")]
        private UserView view = null;

        [Inject]
        private buildings.BuildingSystem _buildingSystem;

        [Inject]
        private CallFactory _callFactory;

        [Inject]
        private IWarehouse<Character> _characterWarehouse;

        #region Attributes

        /// <summary>
        /// Every subscription handed out by the Subscribe methods, so that UnSubscribeLocalAll can
        /// dispose them as a group.
        /// </summary>
        protected List<IDisposable> localSubscriptions = new List<IDisposable>();

        #endregion

        public override void Dispose()
        {
        }

        /// <summary>
        /// Shows the injected view's model after base initialization has run, so the view must
        /// already be injected.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Show(view.Model);
        }

        #region Subscribe

        public IDisposable SubscribeElo(Action<int> lambda)
        {
            IDisposable subs = view.Model.elo.Subscribe(lambda);
            localSubscriptions.Add(subs);
            return subs;
        }

        /// <summary>
        /// Returns null for an unknown resource name, so callers must check the result before they
        /// dispose it.
        /// </summary>
        public IDisposable SubscribeLocal(string resourceName, Action<int> lambda)
        {
            if (!view.Model.resources.ContainsKey(resourceName))
            {
                return null;
            }

            IDisposable subs = view.Model.resources[resourceName].Subscribe(lambda);
            localSubscriptions.Add(subs);

            return subs;
        }

        /// <summary>
        /// The subscription must not be null. It is disposed whether or not this controller is
        /// tracking it.
        /// </summary>
        public void UnSubscribeLocal(IDisposable subscription)
        {
            if (localSubscriptions.Contains(subscription))
            {
                localSubscriptions.Remove(subscription);
            }

            subscription.Dispose();
        }

        /// <summary>
        /// Disposes every tracked subscription and empties the list. Subscriptions already removed
        /// through UnSubscribeLocal are not disposed again.
        /// </summary>
        public void UnSubscribeLocalAll()
        {
            foreach (IDisposable subscription in localSubscriptions)
            {
                subscription.Dispose();
            }

            localSubscriptions.Clear();
        }

        #endregion

        #region Resources

        /// <summary>
        /// Returns 0 when the view, the model or the resource name is missing.
        /// </summary>
        public int GetResourceAmount(string resourceName)
        {
            if (view != null && view.Model != null)
            {
                if (view.Model.resources.ContainsKey(resourceName))
                {
                    return view.Model.resources[resourceName].Value;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the new total; for example, 50 plus 20 returns 70. Subscribers to that resource
        /// are notified when the value changes, and an unknown name changes nothing and returns 0.
        /// </summary>
        public int AddResourceAmount(string resourceName, int amount)
        {
            if (view.Model.resources.ContainsKey(resourceName))
            {
                view.Model.resources[resourceName].Value += amount;
                return GetResourceAmount(resourceName);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Subtracts the amount as given and returns the new total; for example, 70 minus 20
        /// returns 50. An unknown name returns 0.
        /// </summary>
        public int SpendResource(string resourceName, int amount)
        {
            if (view.Model.resources.ContainsKey(resourceName))
            {
                view.Model.resources[resourceName].Value -= amount;
                return GetResourceAmount(resourceName);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Both resource names must exist in the dictionary. The method asks the building system
        /// for the premium cost of the requested amount and continues only when the premium balance
        /// is strictly greater than that cost. It then sends the conversion request and applies
        /// both changes locally at once, without waiting for the reply; a failed reply only raises
        /// a SyncErrorEvent. For example, with a cost of 10, a balance of 10 returns false, while a
        /// balance of 11 leaves 1 premium and adds the amount.
        /// </summary>
        public bool ConvertResourcesFromPremium(string premiumResource, string resourceName, int amount)
        {
            CallUserConvertResource callConvert = _callFactory.Create<CallUserConvertResource>();

            int result = _buildingSystem.GetPremiumForResource(resourceName, amount);
            if (view.Model.resources[premiumResource].Value > result)
            {
                callConvert.amount = amount;
                callConvert.resource = resourceName;

                callConvert.Call(
                    delegate
                    {
                    },
                    delegate { dispatcher.Notify<SyncErrorEvent>(default); });

                view.Model.resources[premiumResource].Value -= result;
                view.Model.resources[resourceName].Value += amount;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region GettersAndSetters

        public string GetIdUser()
        {
            return view.Model.Id;
        }

        public string GetNick()
        {
            return view.Model.nick.Value;
        }

        public int GetElo()
        {
            return view.Model.elo.Value;
        }

        public string GetShieldUntil()
        {
            return view.Model.ShieldUntil;
        }

        public string GetLastAttackRecieved()
        {
            return view.Model.LastAttackRecieved;
        }

        public Dictionary<string, UserModel.SocialNetworkData> GetSocialNetworkData()
        {
            return view.Model.social_network_data;
        }

        /// <summary>
        /// Returns null when the named network has no entry.
        /// </summary>
        public UserModel.SocialNetworkData GetSocialNetworkDataByName(string socialNetwork)
        {
            UserModel.SocialNetworkData socialNetworkData = null;
            if(view.Model.social_network_data.TryGetValue(socialNetwork, out socialNetworkData))
            {
                return socialNetworkData;
            }

            return null;
        }

        /// <summary>
        /// Looks up the character stored under MAIN_PLAYER- followed by the user id, and returns -1
        /// when no such character is stored.
        /// </summary>
        public int GetUserCurrentLevel()
        {
            Character character = _characterWarehouse.Find("MAIN_PLAYER-" + View.Model.id_user);
            if (character != null)
                return character.Level;
            return -1;
        }
        
        #endregion
    }
}
