namespace KML处理专家
{
    /// <summary>
    /// Form auto-size helper; the tools only construct it.
    /// </summary>
    public class AutoSizeFormClass
    {
    }
}
