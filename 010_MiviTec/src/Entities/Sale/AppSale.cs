/*
 * Carries one sale's fields as plain integers, text and a date, with no table mapping or lookups.
 */
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Entities.Sale
{
    public class AppSale
    {
        public int Supervisor { get; set; }
        public int Promoter { get; set; }
        public int Ddd { get; set; }
        public int Region { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public int Subproduct { get; set; }
        public int Product { get; set; }
        
        public string GetNumber()
        {
            // For example, Ddd 21 with Number "12345678" gives "(21) 1234-5678". A Number that is
            // null or shorter than 8 characters gives a fixed invalid label.
            return Number?.Length >= 8 ? String.Format("({0}) {1}-{2}", Ddd, Number.Substring(0, Number.Length - 4), Number.Substring(Number.Length - 4)) : "Número inválido";
        }
    }
}
