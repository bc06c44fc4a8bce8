/*
 * Finance data: currencies with an optional rate, transaction types, and transactions whose
 * computed properties build display text and a colour from the stored fields.
 */
using System;
using System.Drawing;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class CurrencyModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string Code { get; set; }
        public string CultureInfo { get; set; }
        public decimal? Rate { get; set; }
    }

    public class TransactionsModel
    {
        public int ID { get; set; }
        public int TransactionTypeID { get; set; }
        public string TransactionType { get; set; }
        public DateTime TransactionTime { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string Status { get; set; }
        public string Attachment { get; set; }
        public string CurrencyCode { get; set; }
        public string FromAccountName { get; set; }
        public string ToAccountName { get; set; }
        public bool IsTenderOrder { get; set; }
        public string OrderCode { get; set; }
        /// <summary>
        /// Formats Debit with the N2 format of the current culture, which gives two decimals plus
        /// group separators, then appends the code. Under en-US, 1234.5 with USD gives "1,234.50
        /// USD".
        /// </summary>
        public string DebitWithCode => Debit.ToString("N2") + " " + CurrencyCode;
        /// <summary>
        /// Tender orders show the receiving account's name and one fixed RGB colour; all other
        /// transactions show the sending account's name and a different colour.
        /// </summary>
        public string CircleText => IsTenderOrder ? ToAccountName : FromAccountName;
        public Color CircleColor => IsTenderOrder ? Color.FromArgb(0xD3, 0x2F, 0x2F) : Color.FromArgb(0x43, 0xA0, 0x47);
    }

    public class TransactionTypesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
