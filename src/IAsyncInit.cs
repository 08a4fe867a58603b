using Cysharp.Threading.Tasks;

public interface IAsyncInit
{
    UniTask AsyncInit();
}
