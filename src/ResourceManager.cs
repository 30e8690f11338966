/// <summary>
/// 资源名称
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// 特效名称，与对象池中特效的标签同名（Prefabs/GameFx下预制体名去掉"_数量"后缀）
    /// </summary>
    public enum EffectsResName
    {
        StickManAccBelt,
        Explosion,
        Leaves,
    }
}
