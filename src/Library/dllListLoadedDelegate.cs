namespace SyviRo
{
    /// <summary>
    /// Tells a list's listener that its load has ended
    /// </summary>
    public delegate void dllListLoadedDelegate(gllLoadListArgs args);
}
