/*
 * Drives a fill slider and tints its fill green, yellow or red by how full it is. Show loads the
 * three colours once for all instances, so it must run before the first SetValue, or the fill gets
 * default colours.
 */
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class CapacityBar : MonoBehaviour
    {
        public enum eMode
        {
            NONE,
            GREEN,
            YELLOW,
            RED
        }

        public Slider progressBar;
        public Image fillSprite;

        /// <summary>
        /// The value is a fraction from 0 to 1. From 0.75 the fill is yellow and from 0.9 it is
        /// red. For example, 0.8 gives yellow and 0.95 gives red.
        /// </summary>
        const float YELLOW_BAR_PERCENTAGE = .75f;
        const float RED_BAR_PERCENTAGE = .9f;

        [Inject] ColorLibrary _colorLibrary;

        static bool _isStaticInitialized;
        static Color _greenColor;
        static Color _yellowColor;
        static Color _redColor;

        eMode _mode;

        public void SetValue(float value)
        {
            eMode newMode;
            Color newColor;

            // Red is checked first because any value at or above 0.9 also passes the yellow test.
            if ( value >= RED_BAR_PERCENTAGE )
            {
                newMode = eMode.RED;
                newColor = _redColor;
            }
            else if ( value >= YELLOW_BAR_PERCENTAGE )
            {
                newMode = eMode.YELLOW;
                newColor = _yellowColor;
            }
            else
            {
                newMode = eMode.GREEN;
                newColor = _greenColor;
            }

            if ( newMode != _mode )
            {
                newMode = _mode;
                fillSprite.color = newColor;
            }

            progressBar.value = value;
        }

        public void Show()
        {
            if ( !_isStaticInitialized )
            {
                _isStaticInitialized = true;
                _greenColor = _colorLibrary.GetAssociatedColor("capacityBarGreen");
                _yellowColor = _colorLibrary.GetAssociatedColor("capacityBarYellow");
                _redColor = _colorLibrary.GetAssociatedColor("capacityBarRed");
            }

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
