/*
 * Contract for an editor menu with a name and a menu-bar flag, enable and disable steps, and hooks
 * that draw the editor UI and gizmos.
 */
using UnityEngine;

namespace zaltanix.gameeditor
{
    public interface IGameEditorMenu
    {
        string name { get; }
        bool showInMenuBar { get; }

        void Enable();
        void Disable();
        void DrawEditor();
        void DrawGizmos();
    }
}
