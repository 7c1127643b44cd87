using System;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using UnityEngine;
using Zenject;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// Registers a new user or logs the known one in, and keeps the user id and the session the server gives.
    /// </summary>
    public class CallUserController : ICallUserController
    {
        [Inject] private CallUserRegister.Factory _registerFactory;
        [Inject] private CallUserLogin.Factory _loginFactory;
        [Inject] private CoreServerSettings _settings;
        [Inject] private IGameStaticModel _gameData;

        public void Register(Action actionRegisterCompleted, Action<int, int> actionRegisterFailed, GeoIpResult geoData)
        {
            CallUserRegister call = _registerFactory.Create();
            if (_settings.ForceUserId)
                call.UserId = _settings.UserId;
            call.Device = SystemInfo.deviceModel;
            call.Country = geoData?.country;
            call.Call(reply => Logged(call.player, call.session, call.gameData, call.gameDataCrc, actionRegisterCompleted, actionRegisterFailed), reply => actionRegisterFailed(reply.result, reply.errorCode));
        }

        public void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData)
        {
            CallUserLogin call = _loginFactory.Create();
            call.UserId = _settings.ForceUserId ? _settings.UserId : _gameData.LocalUserId;
            call.Device = SystemInfo.deviceModel;
            call.Country = geoData?.country;
            call.Call(reply => Logged(call.player, call.session, call.gameData, call.gameDataCrc, actionLoginCompleted, actionLoginFailed), reply => actionLoginFailed(reply.result, reply.errorCode));
        }

        // Keeps the user id and session; the game data bundle the server names is loaded (cache or Resources, checked by its MD5).
        private void Logged(UserModel player, string session, string gameData, string gameDataCrc, Action completed, Action<int, int> failed)
        {
            _gameData.LocalUserId = player.id_user;
            _settings.session = session;
            if (!string.IsNullOrEmpty(gameData) && !_gameData.UseBundleInCache(_gameData, gameData, gameDataCrc))
            {
                failed(ErrorCodes.ResultCallError, ErrorCodes.ErrorDownloadingGameData);
                return;
            }
            completed();
        }
    }
}
