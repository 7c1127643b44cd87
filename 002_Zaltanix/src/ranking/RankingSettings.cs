/*
 * Asset holding ranking settings; expirationDuration is read-only in code, defaults to 1800, and
 * can be changed only in the inspector.
 */
using UnityEngine;

namespace zaltanix.ranking
{
    [CreateAssetMenu(fileName = "RankingSettings", menuName = "Zaltanix/Ranking Settings")]
    public class RankingSettings : ScriptableObject
    {
        [SerializeField] protected float _expirationDuration = 1800;

        public float expirationDuration
        {
            get { return _expirationDuration; }
        }
    }
}
