/*
 * Holds Character models and links each character to the character named by its template's
 * evolution_target, looked up in this same warehouse.
 */
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.corebase
{
	public class CharacterWarehouse : DataWarehouse<Character>
	{
        protected override bool ResolveReferences(Character model)
        {
			bool success = true;
			{
				string evolutionTargetId = model.Template.evolution_target;
				if (!string.IsNullOrEmpty(evolutionTargetId))
				{
					Character evolutionTarget = Find(model.Template.evolution_target);
					// A missing target marks failure but still assigns null to EvolutionTarget; an
					// empty id leaves EvolutionTarget untouched.
					if (evolutionTarget == null)
					{
						success = false;
					}
					model.EvolutionTarget = evolutionTarget;
				}
			}

			return success;
		}
	}
}
