namespace RCFGEngine
{
    /// <summary>
    /// A certificate that a vendor sells, with its price
    /// </summary>
    public class CertInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// Parsed with int.Parse, so a price that is not a whole number fails the whole vendor
        /// list.
        /// </summary>
        public int Price { get; set; }

        public string Detail { get; set; }
    }
}
