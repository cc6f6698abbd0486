/// <summary>
/// 探空射击场景的类型：太空或赛鱼。
/// </summary>
public enum Scene_TYPE
{
    space,
    fish
}
