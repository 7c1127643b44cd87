/*
 * Contract for a single check on whether a tutorial can be enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using Zenject;

namespace zaltanix.tutorial
{
    public interface ITutorialCondition
    {
        bool CanEnableTutorial();
    }
}
