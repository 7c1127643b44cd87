/*
 * MonoBehaviour whose OnGUI callback is empty, so it draws nothing.
 */
using UnityEngine;

namespace zaltanix.game.ui {

    public class GameTemplateMenu : MonoBehaviour
    {
        private void OnGUI()
        {
        }
    }
}
