namespace Alvolia
{
    /// <summary>
    /// Base of the IM scanners. No is the number of items found; each scanner resets it in Delete.
    /// </summary>
    public abstract class ImScanner : Scanner
    {
        public int No { get; set; }

        public override int Count => No;
    }
}
