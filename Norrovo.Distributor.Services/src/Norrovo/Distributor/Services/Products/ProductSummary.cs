/*
 * Holds product counts taken at a timestamp: the number of active licenses, the number of
 * activations and a refurbished flag. All are fixed at construction.
 */
namespace Norrovo.Distributor.Services.Products
{
    using System;

    internal class ProductSummary
    {
        /// <summary>
        /// No checks are made: productName may be null and the counts may be any int.
        /// </summary>
        public ProductSummary(string productName, DateTime timestamp, int activeLicenses, int activations, bool refurbished)
        {
            this.Activations = activations;
            this.ActiveLicenses = activeLicenses;
            this.Timestamp = timestamp;
            this.ProductName = productName;
            this.Refurbished = refurbished;
        }

        public string ProductName { get; private set; }
        public DateTime Timestamp { get; private set; }
        public int ActiveLicenses { get; private set; }
        public int Activations { get; private set; }
        public bool Refurbished { get; private set; }
    }
}
