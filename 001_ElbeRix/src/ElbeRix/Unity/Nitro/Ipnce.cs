namespace ElbeRix.Unity.Nitro
{
    /// <summary>
    /// One cell picture of the DS object layer, as the screens' CreateCellObj take it. The files
    /// only hand it to NitroCellDrawer.
    /// </summary>
    public class Ipnce
    {
    }
}
