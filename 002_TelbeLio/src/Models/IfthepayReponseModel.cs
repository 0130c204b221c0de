/*
 * Holds one payment notification as a nested class whose fields all stay raw strings. Only the
 * payment timestamp is turned into a DateTime, and only when it is read.
 */
using System;
using System.Globalization;

namespace TelbeLio.Models
{
    public class IfthepayReponseModel
    {
        public class IfthepayReponse
        {
            public string Entidade { get; set; }
            public string Referencia { get; set; }
            public string Valor{ get;  set; }
            public string Id { get; set; }
            public string DtHrPagamento { get; set; }

            /// <summary>
            /// Re-parses DtHrPagamento on every read, using the exact invariant-culture pattern
            /// below. With DateTimeStyles.None, any surrounding whitespace, a dash-separated date,
            /// a missing time part or a null string makes TryParseExact fail. In those cases null
            /// is returned instead of an exception.
            /// </summary>
            public DateTime? DtHrPagamentoDate
            {
                get
                {
                    var provider = CultureInfo.InvariantCulture;
                    var style = DateTimeStyles.None;
                    var format = "yyyy/MM/dd HH:mm:ss";
                    if (DateTime.TryParseExact(this.DtHrPagamento, format, provider, style, out DateTime parsedDateTime))
                    {
                        return parsedDateTime;
                    }
                    return null;
                }
            }
            public string Processamento { get;  set; }
            public string Terminal { get;  set; }
            public string Tarifa { get;  set; }
            public string ValorLiquido { get;  set; }
            public string CodigoErro { get;  set; }
            public string MensagemErro { get;  set; }
            public string Imagem { get;  set; }

        }

    }
}
