/*
 * Request arguments for transactions, payment types, balance additions, and city or province
 * lookups, holding only auto-properties.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetAccountTransactionsRequestArgs
    {
        /// <summary>
        /// StartDate and EndDate are nullable, so a date left unset is null rather than
        /// DateTime.MinValue; what null means for the range is decided by the receiver.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int AccountID { get; set; }
    }

    public class GetTransactionDetailsRequestArgs
    {
        public int TransactionID { get; set; }
        public bool IsAdmin { get; set; }
    }

    public class SetPaymentTypesRequestArgs
    {
        public int ID { get; set; }
        public bool IsEnable { get; set; }
    }

    public class EditGroupsPaymentTypesRequestArgs
    {
        public int PaymentTypeID { get; set; }
        /// <summary>
        /// GroupID holds a list of IDs and stays null unless assigned.
        /// </summary>
        public List<int> GroupID { get; set; }
    }

    public class AddBalanceRequestArgs
    {
        public int FromAccountID { get; set; }
        public int ToAccountID { get; set; }
        /// <summary>
        /// Debit is decimal, which keeps exact base-10 amounts without binary floating-point
        /// rounding; no sign or range check is made here.
        /// </summary>
        public decimal Debit { get; set; }
        public string  Note { get; set; }
        public int CurrencyID { get; set; }
        public int TransactionTypeID { get; set; }
        public int StatusID { get; set; }
        public byte[] InvoiceData { get; set; }
    }

    public class EditTransactionRequestArgs
    {
        public int TransactionID { get; set; }
        public byte[] InvoiceData { get; set; }
    }

    public class CityRequest
    {
        public int CountryID { set; get; }
        public int ProvinceID { set; get; }
        
    }

    public class ProvienceRequest
    {
        public int CountryID { get; set; }
    }
}
