/*
 * Holds a number and a status code and turns both into display text. GetNumber uses the same
 * layout and fallback as sal_sale.GetNumber, which lets Equals match a result to a stored sale by
 * formatted text.
 */
using PclData.Entities;
using SQLite;
using System;
using MiviTec.Database;

namespace MiviTec.Entities.Sale
{
    public class AppSaleResult : IEquatable<sal_sale>
    {
        public int Ddd { get; set; }
        public int Success { get; set; }
        public string Number { get; set; }

        public string GetNumber
        {
            get
            {
                return Number?.Length >= 8 ? String.Format("({0}) {1}-{2}", Ddd, Number.Substring(0, Number.Length - 4), Number.Substring(Number.Length- 4)) : "Linha inválida";
            }
        }

        public string GetMessage()
        {
            // Only -4, -3 and -2 have their own messages. Any other code, including 0 and positive
            // values, gets the default message.
            switch (Success)
            {
                case -4: return "Já existe um plano Controle para esta linha";
                case -3: return "Um Pré-Pago não pode ser registrado duas vezes";
                case -2: return "Não se pode registrar um pré pago pra uma linha que já fez recarga";
                default: return "Informações da linha preenchidas incorretamente";
            }
        }

        public bool Equals(sal_sale other)
        {
            // Any two invalid numbers format to the same label and so compare equal. A null other
            // gives false.
            return GetNumber.Equals(other?.GetNumber);
        }
    }
}
