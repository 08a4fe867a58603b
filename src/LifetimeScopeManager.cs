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
        Container.Resolve<AchivementManager>().AsyncInit().Forget();
        Container.Resolve<ComboManager>().AsyncInit().Forget();
        Container.Resolve<UpdateEvent>().AsyncInit().Forget();
        Container.Resolve<UpdateNoTimeScaleEvent>().AsyncInit().Forget();
    }

    protected override void Configure(IContainerBuilder builder)
    {
        builder.Register<AchivementManager>(Lifetime.Singleton);
        builder.Register<ComboManager>(Lifetime.Singleton);
        builder.Register<UpdateEvent>(Lifetime.Singleton);
        builder.Register<UpdateNoTimeScaleEvent>(Lifetime.Singleton);
    }
}
