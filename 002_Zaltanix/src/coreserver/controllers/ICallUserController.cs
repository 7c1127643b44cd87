/*
 * Contract for user registration and login: each takes geo data, a no-argument completion
 * callback, and a failure callback that receives two ints.
 */
using System;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.controllers
{
    public interface ICallUserController
    {
        void Register(Action actionRegisterCompleted, Action<int, int> actionRegisterFailed, GeoIpResult geoData);
        void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData);
    }
}
