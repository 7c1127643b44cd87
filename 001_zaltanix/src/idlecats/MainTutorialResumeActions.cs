/*
 * Empty MonoBehaviour; it declares no fields or methods.
 */
using HutongGames.PlayMaker;
using zaltanix.ui;
using UnityEngine;

namespace zaltanix.idlecats {
	public class MainTutorialResumeActions : MonoBehaviour {
	}
}
