// Replacement for Zenject (Context, ProjectContext, SceneContext, IInitializable, ITickable): contexts that install their installers into a container, inject their objects, and run the bound initializables, tickables and disposables.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        public DiContainer Container { get; private set; }

        protected void Install(DiContainer parent, IEnumerable<GameObject> roots)
        {
            Container = new DiContainer(parent);
            foreach (var installer in ScriptableObjectInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var mb in roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))) Container.Inject(mb);
            Container.ResolveRoots();
            gameObject.AddComponent<MonoKernel>().Container = Container;
        }
    }

    public class ProjectContext : Context
    {
        static ProjectContext instance;

        public static ProjectContext Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("ProjectContext").AddComponent<ProjectContext>();
                if (instance.Container == null) instance.Install(null, new[] { instance.gameObject });
                return instance;
            }
        }

        internal static void Forget() => instance = null;

        void Awake()
        {
            if (instance == null) instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public class SceneContext : Context
    {
        public bool autoRun = true;

        void Awake()
        {
            if (autoRun) Run();
        }

        public void Run()
        {
            if (Container == null) Install(ProjectContext.Instance.Container, gameObject.scene.GetRootGameObjects());
        }
    }

    class MonoKernel : MonoBehaviour
    {
        internal DiContainer Container;
        List<ITickable> tickables;
        List<IDisposable> disposables;

        void Start()
        {
            tickables = Container.ResolveLocal<ITickable>();
            disposables = Container.ResolveLocal<IDisposable>();
            foreach (var i in Container.ResolveLocal<IInitializable>()) i.Initialize();
        }

        void Update()
        {
            if (tickables != null) foreach (var t in tickables) t.Tick();
        }

        void OnDestroy()
        {
            if (disposables != null) foreach (var d in disposables) d.Dispose();
        }
    }
}
