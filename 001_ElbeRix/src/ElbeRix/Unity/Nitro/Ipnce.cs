namespace ElbeRix.Unity.Nitro
{
    /// <summary>
    /// One cell picture of the DS object layer, as the screens' CreateCellObj take it. It is only
    /// handed on to NitroCellDrawer.
    /// </summary>
    public class Ipnce
    {
    }
}
