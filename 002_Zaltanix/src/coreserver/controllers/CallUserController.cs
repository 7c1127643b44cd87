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
            call.Call(reply => Logged(call.player, call.session, actionRegisterCompleted), reply => actionRegisterFailed(reply.result, reply.errorCode));
        }

        public void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData)
        {
            CallUserLogin call = _loginFactory.Create();
            call.UserId = _settings.ForceUserId ? _settings.UserId : _gameData.LocalUserId;
            call.Device = SystemInfo.deviceModel;
            call.Country = geoData?.country;
            call.Call(reply => Logged(call.player, call.session, actionLoginCompleted), reply => actionLoginFailed(reply.result, reply.errorCode));
        }

        private void Logged(UserModel player, string session, Action completed)
        {
            _gameData.LocalUserId = player.id_user;
            _settings.session = session;
            completed();
        }
    }
}
