/*
 * Selectable button that reports its own click to a typed handler and plays optional tweens when
 * it is selected or deselected. A group owner, such as a tab bar, decides which button in the
 * group is selected.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace zaltanix.idlecats {
	public class RadioButton : BasicButton {
		public delegate void OnRadioButtonClick(RadioButton radioButton);

		public bool isSelected { get; protected set; }
		public int index { get; protected set; }

		protected RadioButton.OnRadioButtonClick _radioButtonCallback;
		protected Tween _selectedTween;
		protected Tween _deselectedTween;

		/// <summary>
		/// The previously stored tween is killed before it is replaced, so the old animation cannot
		/// keep running on the same target.
		/// </summary>
		public void SetSelectedTween(Tween selectedTween) {
			if (this._selectedTween != null) {
				this._selectedTween.Kill(false);
			}
			this._selectedTween = selectedTween;
		}

		public void SetDeselectedTween(Tween deselectedTween) {
			if (this._deselectedTween != null) {
				this._deselectedTween.Kill(false);
			}
			this._deselectedTween = deselectedTween;
		}

		public void SetIndex(int newindex) {
			this.index = newindex;
		}

		/// <summary>
		/// Registers OnRadioButtonInternalClick as the base button's success callback; that method
		/// passes this button to the given handler.
		/// </summary>
		public void SetRadioButtonCallback(RadioButton.OnRadioButtonClick radioButtonCallback) {
			this._radioButtonCallback = radioButtonCallback;
			this.SetSuccessCallback(this.OnRadioButtonInternalClick);
		}

		/// <summary>
		/// Because the handler is cleared here, it must be set again after the object is
		/// re-enabled.
		/// </summary>
		protected virtual void OnDisable() {
			this._radioButtonCallback = null;
		}

		public void Select() {
			this.isSelected = true;
			if (this._selectedTween != null) {
				this._selectedTween.Restart(true);
				this._selectedTween.PlayForward();
			}
		}

		public void Deselect() {
			this.isSelected = false;
			if (this._deselectedTween != null) {
				this._deselectedTween.Restart(true);
				this._deselectedTween.PlayForward();
			} else if (this._selectedTween != null) {
				this._selectedTween.Goto(Single.PositiveInfinity);
				this._selectedTween.PlayBackwards();
			}
		}

		private void OnRadioButtonInternalClick() {
			if (this._radioButtonCallback != null) {
				this._radioButtonCallback(this);
			}
		}
	}
}
