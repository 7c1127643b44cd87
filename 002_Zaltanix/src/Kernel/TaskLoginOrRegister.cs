/*
 * Logs in or registers the local player as one task step. It resets the player's dynamic model and
 * asks for geolocation, and continues the same way on success or failure. A player with no stored
 * id registers unless a forced id is set, and every other player logs in. On success it shows the
 * user, publishes LoginOkEvent and completes. On failure it publishes LoginErrorEvent and does not
 * complete, except that a failed login with both forced id and forced register falls back to
 * registering.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using Zenject;
using Task = zaltanix.taskmanager.Task;

namespace zaltanix.kernel
{
    public class TaskLoginOrRegister : Task
    {
        [Inject] private IGameStaticModel _gameData;
        [Inject] private ICallUserController _callUserController;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject(Id = "localplayer")] private IGameDynamicModel _dynamicModel;
        [Inject] private GameSettings _gameSettings;
        [Inject] private DiContainer _zenject;
        [Inject] private CoreServerSettings _serverSettings;
        [Inject] private ICallGeoIp _callGeoIp;
        /// <summary>
        /// This field is optional, so it stays null when no UserController is bound, and the
        /// success paths then skip showing the user.
        /// </summary>
        [Inject(Optional = true)] private UserController _userController;
        [Inject(Id = "localplayer")] private UserModel _userModel;

        protected override void DoStart()
        {
            _zenject.Inject(_dynamicModel);
            _dynamicModel.Clear();

            // The error callback passes null, which AfterGeoIp accepts because it never reads its
            // argument; registration and login read _callGeoIp.geoData instead.
            _callGeoIp.Localize(AfterGeoIp, () =>
            {
                AfterGeoIp(null);
            });
        }

        private void AfterGeoIp(GeoIpResult result)
        {
            // Example: an empty LocalUserId with ForceUserId false registers, and a stored id, or
            // ForceUserId true even with an empty id, logs in.
            if (_gameData.LocalUserId == string.Empty && !_serverSettings.ForceUserId)
            {
                DoRegister();
            }
            else
            {
                DoLogin();
            }
        }

        protected void DoRegister()
        {
            _callUserController.Register(delegate
                {
                    _userController?.Show(_userModel);
                    _messageBus.Notify<LoginOkEvent>(new LoginOkEvent());
                    Complete();
                },
                delegate(int result, int errorCode)
                {
                    LoginErrorEvent data = new LoginErrorEvent(result, errorCode);
                    // The task is not completed here, so it stays pending after a registration
                    // error.
                    _messageBus.Notify<LoginErrorEvent>(data);
                }, _callGeoIp.geoData);
        }

        protected void DoLogin()
        {
            _callUserController.Login(delegate
                {
                    _userController?.Show(_userModel);
                    _messageBus.Notify<LoginOkEvent>(new LoginOkEvent());
                    Complete();
                },
                delegate(int result, int errorCode)
                {
                    if (_serverSettings.ForceUserId && _serverSettings.ForceRegister)
                    {
                        DoRegister();
                    }
                    else
                    {
                        LoginErrorEvent data = new LoginErrorEvent(result, errorCode);
                        _messageBus.Notify<LoginErrorEvent>(data);
                    }
                }, _callGeoIp.geoData);
        }
    }
}
