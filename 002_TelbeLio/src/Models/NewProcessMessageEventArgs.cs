namespace TelbeLio.Models
{
    using System;

    /// <summary>
    /// Process message event args.
    /// </summary>
    public class NewProcessMessageEventArgs
    {
        /// <summary>
        /// As mensagens.
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// Quebra de linha.
        /// </summary>
        public Boolean Breakline { get; set; } = true;
    }
}
