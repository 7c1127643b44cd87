using System.Collections.Generic;
using zaltanix.core.model.character;
using Zenject;

namespace zaltanix.corebase {
	/// <summary>
	/// Player wrapper for dynamic data. The injectable constructor requires Init to be called
	/// afterwards.
	/// </summary>
	public class Player {
		[Inject]
		public Player() { }
		public Player( PlayerDynamicModel data ) {
			Init( data );
		}

		public PlayerDynamicModel Data { get; private set; }
		public List<Character> OwnedCharacters { get; private set; }

		public virtual void Init( PlayerDynamicModel data ) {
			Data = data;
		}
	}
}
