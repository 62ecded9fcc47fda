namespace CyvaNo
{
    /// <summary>
    /// Zenrifen is 0, so it is the default source, and Custom is 1.
    /// </summary>
    public enum TIME_SERIES_DATA_SOURCE
    {
        Zenrifen = 0,
        Custom
    }
}
