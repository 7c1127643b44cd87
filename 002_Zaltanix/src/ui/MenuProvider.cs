using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
	// MenuProvider.cs
	// Provides a menu by its name: the one found among the loaded scenes' objects (hidden ones too),
	// or else one made, injected, under this object from the prefab its MenuModel names in the
	// UISettings (or from the prefab named after the menu) in Resources. Each menu is made once.
	public class MenuProvider : MonoBehaviour
	{
		public UISettings settings;

		[Inject]
		private DiContainer _container;

		private readonly Dictionary<string, Component> _menus = new Dictionary<string, Component>();

		public T GetMenuNow<T>(string menuName) where T : Component
		{
			if (!_menus.TryGetValue(menuName, out Component menu) || menu == null)
				_menus[menuName] = menu = Find<T>(menuName) ?? Load<T>(menuName);
			return menu as T;
		}

		public void GetMenu<T>(string menuName, Action<T> callback) where T : Component
		{
			callback(GetMenuNow<T>(menuName));
		}

		private T Find<T>(string menuName) where T : Component
		{
			foreach (Transform root in FindObjectsOfType<Transform>())
				if (root.parent == null)
					foreach (T menu in root.GetComponentsInChildren<T>(true))
						if (menu.name == menuName)
							return menu;
			return null;
		}

		private T Load<T>(string menuName) where T : Component
		{
			MenuModel menuModel = settings != null ? settings.GetMenuByName(menuName) : null;
			GameObject menu = _container.InstantiatePrefab(Resources.Load<GameObject>(menuModel != null ? menuModel.prefabPath : menuName));
			menu.name = menuName;
			menu.transform.SetParent(transform, false);
			return menu.GetComponent<T>();
		}
	}
}
