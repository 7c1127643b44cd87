using System;
using System.Collections.Generic;
using zaltanix.coreserver.engine;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// A server command: its parameters go to the server, the reply's fields are written back into it.
    /// </summary>
    public class CallBase
    {
        [Inject] private IWebCallEngine _webCallEngine;

        [JsonIgnore] public string command;
        [JsonIgnore] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public int result;
        public int errorCode;

        private Action<CallBase> _onOk;
        private Action<CallBase> _onFail;

        public void AddParameter(string key, string value)
        {
            parameters[key] = value;
        }

        public void AddParameter<T>(string key, T value)
        {
            parameters[key] = value;
        }

        public void Call(Action<CallBase> onOk, Action<CallBase> onFail)
        {
            _onOk = onOk;
            _onFail = onFail;
            _webCallEngine.AddNewCall(this);
        }

        public void Terminate()
        {
            if (result == ErrorCodes.ResultOK)
                OnTerminatedOk();
            else
                OnTerminatedFail();
        }

        protected virtual void OnTerminatedOk()
        {
            _onOk?.Invoke(this);
        }

        protected virtual void OnTerminatedFail()
        {
            _onFail?.Invoke(this);
        }
    }
}
