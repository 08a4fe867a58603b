using Cysharp.Threading.Tasks;
using VContainer;
using VContainer.Unity;

public class LifetimeScopeManager : LifetimeScope
{
    public static LifetimeScopeManager Instance;

    protected override void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        base.Awake();
        // UpdateEvent's init needs GameManager.Instance, which boot creates first.
        IAsyncInit[] inits =
        {
            Container.Resolve<AchivementManager>(), Container.Resolve<ComboManager>(),
            Container.Resolve<UpdateEvent>(), Container.Resolve<UpdateNoTimeScaleEvent>()
        };
        foreach (var init in inits)
        {
            init.AsyncInit().Forget();
        }
    }

    protected override void Configure(IContainerBuilder builder)
    {
        builder.Register<AchivementManager>(Lifetime.Singleton);
        builder.Register<ComboManager>(Lifetime.Singleton);
        builder.Register<UpdateEvent>(Lifetime.Singleton);
        builder.Register<UpdateNoTimeScaleEvent>(Lifetime.Singleton);
    }
}
