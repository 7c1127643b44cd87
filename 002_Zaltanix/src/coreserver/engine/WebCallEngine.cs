using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.json;
using zaltanix.security;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.coreserver.engine
{
	/// <summary>
	/// Sends the queued calls one by one (command and parameters as signed JSON) and ends each with the server's reply.
	/// </summary>
	public class WebCallEngine : MonoBehaviour, IWebCallEngine
	{
		[Inject] private IWebCallScheduler _scheduler;
		[Inject] private CoreServerSettings _settings;
		[Inject] private IJsonSystem _jsonSystem;
		[Inject] private ISecuritySigner _signer;
		[Inject] private ServerTimeController _serverTime;

		private Coroutine _process;

		private class ReplyTime
		{
			public int server_time;
		}

		public void AddNewCall(CallBase newCall)
		{
			_scheduler.AddRequest(newCall);
			InitEngine();
		}

		public void InitEngine()
		{
			if (_process == null)
				_process = StartCoroutine(ProcessCalls());
		}

		public void Stop()
		{
			if (_process != null)
				StopCoroutine(_process);
			_process = null;
			_scheduler.Clear();
		}

		private IEnumerator ProcessCalls()
		{
			while (true)
			{
				CallBase call = _scheduler.GetNextCallToProcess();
				if (call == null)
					yield return null;
				else
					yield return Send(call);
			}
		}

		private IEnumerator Send(CallBase call)
		{
			string body = _jsonSystem.SerializeObject(new Dictionary<string, object> { { "command", call.command }, { "parameters", call.parameters } });
			var upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body)) { contentType = "application/json" };
			var request = new UnityWebRequest(_settings.serverAddress.TrimEnd('/') + "/" + call.command.TrimStart('/'), UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
			request.SetRequestHeader("X-Sign", _signer.Sign(body));

			yield return request.SendWebRequest();

			if (request.isNetworkError || request.isHttpError)
			{
				Debug.LogWarning("Call " + call.command + " failed: " + request.error);
				call.result = ErrorCodes.ResultFatalError;
				call.errorCode = ErrorCodes.ConnectionError;
			}
			else
			{
				try
				{
					string reply = request.downloadHandler.text;
					_jsonSystem.PopulateObject(reply, call);
					int serverTime = _jsonSystem.DeserializeObject<ReplyTime>(reply).server_time;
					if (serverTime > 0)
						_serverTime.ServerReferenceTime = serverTime;
				}
				catch (Exception e)
				{
					Debug.LogError("Call " + call.command + ": unreadable reply. " + e);
					call.result = ErrorCodes.ResultFatalError;
					call.errorCode = ErrorCodes.UnexpectedException;
				}
			}
			request.Dispose();

			try
			{
				call.Terminate();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
