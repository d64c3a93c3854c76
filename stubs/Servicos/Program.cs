// Stand-in for the outside web services that SIEM's parts call (city NFS-e services, the
// SolroNor and PlugNotas REST APIs). One HttpListener on 127.0.0.1, port from the first
// argument; each service is a handler chosen by the start of the request's path. Every
// handler checks what it is sent, numbers and keeps what it accepts, and answers in the shape
// the calling code reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Servicos
{
    /// <summary>What a handler answers.</summary>
    public class Resposta
    {
        public int Status = 200;
        public string Tipo = "text/xml; charset=utf-8";
        public byte[] Corpo = new byte[0];

        public Resposta(string texto, int status = 200, string tipo = "text/xml; charset=utf-8")
        {
            Corpo = Encoding.UTF8.GetBytes(texto);
            Status = status;
            Tipo = tipo;
        }

        public Resposta(byte[] corpo, string tipo)
        {
            Corpo = corpo;
            Tipo = tipo;
        }
    }

    /// <summary>What a handler is given.</summary>
    public class Pedido
    {
        public string Metodo;
        public string Caminho;
        public string Corpo;
        public System.Collections.Specialized.NameValueCollection Cabecalhos;
    }

    public static class Program
    {
        /// <summary>Path prefix → handler; the longest matching prefix wins.</summary>
        static readonly Dictionary<string, Func<Pedido, Resposta>> Servicos = new Dictionary<string, Func<Pedido, Resposta>>
        {
            { "/itatiba/", Itatiba.Tratar },
            { "/vitoria/", Vitoria.Tratar },
            { "/solronor/", SolroNor.Tratar },
            { "/elvanex/", Elvanex.Tratar },
            { "/webiss/", WebIss.Tratar },
            { "/plugnotas/", PlugNotas.Tratar },
            { "/sydavia/", Sydavia.Tratar },
        };

        public static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 18090;
            var ouvinte = new HttpListener();
            ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            ouvinte.Start();
            Console.WriteLine("Serviços em http://127.0.0.1:" + porta + "/");
            while (true)
            {
                HttpListenerContext ctx = ouvinte.GetContext();
                try
                {
                    Atender(ctx);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            }
        }

        static void Atender(HttpListenerContext ctx)
        {
            var pedido = new Pedido
            {
                Metodo = ctx.Request.HttpMethod,
                Caminho = ctx.Request.Url.AbsolutePath,
                Cabecalhos = ctx.Request.Headers,
            };
            using (var leitor = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                pedido.Corpo = leitor.ReadToEnd();

            string prefixo = Servicos.Keys.Where(p => pedido.Caminho.StartsWith(p, StringComparison.OrdinalIgnoreCase))
                                          .OrderByDescending(p => p.Length).FirstOrDefault();
            Resposta resposta;
            try
            {
                resposta = prefixo == null ? new Resposta("Serviço não encontrado: " + pedido.Caminho, 404, "text/plain")
                                           : Servicos[prefixo](pedido);
            }
            catch (Exception ex)
            {
                resposta = new Resposta(ex.Message, 500, "text/plain");
            }
            Console.WriteLine(pedido.Metodo + " " + pedido.Caminho + " → " + resposta.Status);
            ctx.Response.StatusCode = resposta.Status;
            ctx.Response.ContentType = resposta.Tipo;
            ctx.Response.ContentLength64 = resposta.Corpo.Length;
            ctx.Response.OutputStream.Write(resposta.Corpo, 0, resposta.Corpo.Length);
            ctx.Response.Close();
        }
    }
}
