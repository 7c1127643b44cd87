using System.Diagnostics;
using UnityEngine;

namespace Zaltanix.Game.Scripts.Task 
{
	/// <summary>
	/// Task that completes as soon as it starts; the integration check below is a separate method.
	/// </summary>
	public class TaskTestIronsourceIntegration: zaltanix.taskmanager.Task 
	{
		protected override void DoStart () 
		{
			Complete();
		}

		// Only ran on DEVELOPMENT_BUILD's and in the editor
		// More info about this in https://developers.is.com/ironsource-mobile/general/validate-integration/
		[Conditional("DEVELOPMENT_BUILD"),Conditional("UNITY_EDITOR")]
		private void PerformIntegrationTest()
		{
			// Because of the two Conditional attributes, a call to this method is kept when either
			// symbol is defined.
			UnityEngine.Debug.Log("#Videos# Ironsource integration test started.");
			IronSource.Agent.validateIntegration();
			UnityEngine.Debug.Log("#Videos# Ironsource integration test finished.");
		}
		
	}
	
}
