/*
 * A tutorial FSM action that plays a named sound through the owner TutorialController's
 * AudioSystem with the chosen category, pitch, play mode and priority, and finishes at once
 * without waiting for the sound to end.
 */
using Zaltanix.Core.Game.Audio;
using HutongGames.PlayMaker;
using UnityEngine;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Plays the given sound")]
	public class PlaySound : FsmStateAction
	{
		[Tooltip("Name of the sound to play")]
		public FsmString soundName;
		[Tooltip("Sound category")]
		public AudioSystem.ECategory category;
		[Tooltip("Sound pitch")]
		public FsmFloat pitch;
		[Tooltip("Sound play mode")]
		public AudioSystem.EPlayMode playMode;
		[Tooltip("Sound priority")]
		public AudioSystem.EPriority priority;

		/// <summary>
		/// Reset sets the enum defaults only; soundName and pitch keep their current values.
		/// </summary>
		public override void Reset ()
		{
			category = AudioSystem.ECategory.None;
			playMode = AudioSystem.EPlayMode.OneShot;
			priority = AudioSystem.EPriority.Low;
		}

		public override void OnEnter()
		{
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			AudioSystem audioSystem = tutorialController.audioSystem;
			audioSystem.Play(soundName.Value, category, pitch.Value, playMode, priority);
			Finish();
		}
	}
}
