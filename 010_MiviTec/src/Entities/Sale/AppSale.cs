using PclData.Entities;
using PclData.Helpers;
using SQLite;
using System;

namespace MiviTec.Entities.Sale
{
    /// <summary>
    /// Sale as exchanged by the app, holding plain ids instead of loaded rows.
    /// </summary>
    public class AppSale
    {
        public int Supervisor { get; }
        public int Promoter { get; }
        public int Ddd { get; }
        public int Region { get; }
        public string Number { get; }
        public DateTime Date { get; }
        public int Subproduct { get; }
        public int Product { get; }
        
        public string GetNumber()
        {
            // Same layout as sal_sale.GetNumber, but bad input shows "Número inválido".
            return Number?.Length >= 8 ? String.Format("({0}) {1}-{2}", Ddd, Number.Substring(0, Number.Length - 4), Number.Substring(Number.Length - 4)) : "Número inválido";
        }
    }
}
