/*
 * Edits one note of faturamento_nfo in a fixed dialog. The constructor lays out nine
 * label-and-control rows and fills the seller, buyer and city combos, recording each item's Código
 * in a parallel list. It then either proposes the next number or loads an existing note through
 * Carregar. Saving checks the fields and builds a DAO object from the selections, with
 * Representante, Comprador and Transportador each reading their own rows. It serializes that
 * object and then inserts or updates three tables. IdRepresentante and IdComprador carry link-row
 * IDs from loading to saving, so an edit rewrites the same rows it read.
 */
using AcessoDados;
using SolroNor.Classes.Xml;
using SolroNor.Classes.Xml.Pessoas;
using SolroNor.Classes.Xml.Pessoas.Adicionais;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolroNor.Forms
{
    /// <summary>
    /// The note editor. With an empty number it makes a new note; with a number it shows that
    /// note and saves its changes. Saving writes the note's XML (NFo\DAO{numero}.xml in the
    /// current folder) and the rows the listing reads.
    /// </summary>
    public class FormDAO : Form
    {
        /// <summary>
        /// Every query of the form goes through this one connection; the form uses it but does not
        /// open, close or dispose it.
        /// </summary>
        readonly ConexaoDB Conexao;
        /// <summary>
        /// Fixed in the constructor; in BtnSalvar_Click it decides between inserting new rows and
        /// updating the rows that Carregar found.
        /// </summary>
        readonly bool NotaNova;
        /// <summary>
        /// IDs of the note's rows in faturamento_nfo_representante and faturamento_nfo_comprador,
        /// not Códigos of the seller or client. Carregar takes them from the note's vendedor and
        /// comprador columns, saving a new note sets them from the rows it just inserted, and
        /// saving an edit updates the rows they name.
        /// </summary>
        int IdRepresentante, IdComprador;

        readonly TextBox TboxNumero = new TextBox();
        readonly DateTimePicker DataEmissao = new DateTimePicker { Format = DateTimePickerFormat.Short };
        readonly DateTimePicker DataCompetencia = new DateTimePicker { Format = DateTimePickerFormat.Short };
        readonly ComboBox CBoxVendedor = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly ComboBox CBoxComprador = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly TextBox TboxTranspCNPJ = new TextBox();
        readonly TextBox TboxTranspNome = new TextBox();
        readonly ComboBox CBoxTranspOrigem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly ComboBox CBoxTranspDestino = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        // Código of each combo item, in the combo's order.
        readonly List<int> Vendedores = new List<int>();
        readonly List<int> Clientes = new List<int>();
        /// <summary>
        /// One list serves both carrier combos, because they hold the same cities in the same
        /// order.
        /// </summary>
        readonly List<int> Cidades = new List<int>();

        /// <summary>
        /// numero must be "" or an integer string, since it goes to int.Parse. The combos are
        /// filled before Carregar runs, because Carregar turns stored Códigos into combo indexes
        /// through the lists.
        /// </summary>
        public FormDAO(ConexaoDB conexao, string numero)
        {
            Conexao = conexao;
            NotaNova = numero == "";

            Text = NotaNova ? "Nova Nota" : "Nota " + numero;
            ClientSize = new System.Drawing.Size(430, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;

            // Rows 0 to 8 stack in 30-pixel steps. The last control spans 252 to 272, which is
            // above the buttons at 295.
            Linha(0, "Número:", TboxNumero);
            Linha(1, "Emissão:", DataEmissao);
            Linha(2, "Competência:", DataCompetencia);
            Linha(3, "Vendedor:", CBoxVendedor);
            Linha(4, "Comprador:", CBoxComprador);
            Linha(5, "Transp. CNPJ:", TboxTranspCNPJ);
            Linha(6, "Transp. Nome:", TboxTranspNome);
            Linha(7, "Transp. Origem:", CBoxTranspOrigem);
            Linha(8, "Transp. Destino:", CBoxTranspDestino);

            var BtnSalvar = new Button { Text = "Salvar", Left = 262, Top = 295 };
            var BtnCancelar = new Button { Text = "Cancelar", Left = 343, Top = 295, DialogResult = DialogResult.Cancel };
            BtnSalvar.Click += BtnSalvar_Click;
            Controls.AddRange(new Control[] { BtnSalvar, BtnCancelar });
            // Enter clicks Salvar and Esc clicks Cancelar. Cancelar closes the form through its
            // DialogResult, while Salvar closes it only when BtnSalvar_Click sets DialogResult.OK
            // after a successful save.
            AcceptButton = BtnSalvar;
            CancelButton = BtnCancelar;

            Preencher(CBoxVendedor, Vendedores, "SELECT Código, Nome FROM Venda_Representante ORDER BY Nome");
            Preencher(CBoxComprador, Clientes, "SELECT Código, Nome FROM Cad_Cliente ORDER BY Nome");
            Preencher(CBoxTranspOrigem, Cidades, "SELECT Código, Cidade FROM Cad_Cidade ORDER BY Cidade");
            // Copies the display strings instead of querying again, so index k in either carrier
            // combo is Cidades[k].
            foreach (object cidade in CBoxTranspOrigem.Items)
                CBoxTranspDestino.Items.Add(cidade);

            // A new note proposes one more than the highest stored Numero. The box stays editable,
            // so the user can change the number before saving.
            if (NotaNova)
                TboxNumero.Text = (Conexao.Exec_MAX_Int("SELECT MAX(Numero) FROM faturamento_nfo") + 1).ToString();
            else
                Carregar(int.Parse(numero));
        }

        /// <summary>
        /// Puts the label at x 12 and the control at x 125 (290 wide) in row i, with the label 3
        /// pixels lower so their text lines up. For i = 2, the label top is 75 and the control top
        /// is 72.
        /// </summary>
        void Linha(int i, string rotulo, Control controle)
        {
            Controls.Add(new Label { Text = rotulo, Left = 12, Top = 15 + i * 30, Width = 110 });
            controle.SetBounds(125, 12 + i * 30, 290, 20);
            Controls.Add(controle);
        }

        /// <summary>
        /// Column 0 of each row is the Código appended to codigos, and column 1 is the text shown.
        /// Item k of the combo and codigos[k] therefore describe the same record, and callers read
        /// codigos[SelectedIndex] to get the key back. Nothing is cleared, so each combo is filled
        /// once.
        /// </summary>
        void Preencher(ComboBox combo, List<int> codigos, string sql)
        {
            foreach (DataRow r in Conexao.Get_DS(sql).Tables[0].Rows)
            {
                codigos.Add(Convert.ToInt32(r[0]));
                combo.Items.Add(r[1].ToString());
            }
        }

        /// <summary>
        /// Shows the note's rows; the carrier comes from its XML, when the file is there.
        /// </summary>
        void Carregar(int numero)
        {
            // Takes the first row with this Numero, so the note must already exist.
            DataRow nota = Conexao.Get_DS("SELECT Numero, dh_emissao, dh_competencia, vendedor, comprador, caminhoXML FROM faturamento_nfo WHERE Numero = ?", numero).Tables[0].Rows[0];
            TboxNumero.Text = nota["Numero"].ToString();
            // The number names the XML file and keys the rows, so an edited note keeps it.
            TboxNumero.ReadOnly = true;
            DataEmissao.Value = Convert.ToDateTime(nota["dh_emissao"]);
            DataCompetencia.Value = Convert.ToDateTime(nota["dh_competencia"]);
            IdRepresentante = Convert.ToInt32(nota["vendedor"]);
            IdComprador = Convert.ToInt32(nota["comprador"]);
            // The vendedor column holds a link-row ID. It is resolved to a Venda_Representante
            // Código and then to a combo index. A Código missing from the list gives -1, which
            // leaves the combo unselected, and saving then asks for the field.
            CBoxVendedor.SelectedIndex = Vendedores.IndexOf(Conexao.Exec_MAX_Int("SELECT ID_Venda_Representante FROM faturamento_nfo_representante WHERE ID = ?", IdRepresentante));
            CBoxComprador.SelectedIndex = Clientes.IndexOf(Conexao.Exec_MAX_Int("SELECT ID_cad_cliente FROM faturamento_nfo_comprador WHERE ID = ?", IdComprador));

            string caminho = nota["caminhoXML"].ToString();
            // With a blank path or a missing file, the carrier fields stay empty while the rest of
            // the note is still shown.
            if (caminho != "" && File.Exists(caminho))
            {
                DAO dao;
                using (Stream leitor = new FileStream(caminho, FileMode.Open))
                    dao = (DAO)new XmlSerializer(typeof(DAO)).Deserialize(leitor);
                // Transp is absent when the note was saved without a carrier CNPJ, which is why
                // both steps are null-checked.
                IdTransp transp = dao.InfDAO.Transp?.IdTransp;
                if (transp != null)
                {
                    TboxTranspCNPJ.Text = transp.CNPJ;
                    TboxTranspNome.Text = transp.XNome;
                    // The XML holds IBGE codes. Each is mapped back to a Cad_Cidade Código and
                    // then to a combo index, which reverses what Transportador stored.
                    CBoxTranspOrigem.SelectedIndex = Cidades.IndexOf(Conexao.Exec_MAX_Int("SELECT Código FROM Cad_Cidade WHERE IBGE = ?", transp.CMunOr));
                    CBoxTranspDestino.SelectedIndex = Cidades.IndexOf(Conexao.Exec_MAX_Int("SELECT Código FROM Cad_Cidade WHERE IBGE = ?", transp.CMunDest));
                }
            }
        }

        /// <summary>
        /// Checks the required fields in order and names only the first missing one; a carrier name
        /// is required only when a carrier CNPJ is typed. The XML is written before the database,
        /// so the path stored in the rows points at the file just written.
        /// </summary>
        private void BtnSalvar_Click(object sender, EventArgs e)
        {
            string falta = TboxNumero.Text.Trim() == "" ? "Número"
                         : CBoxVendedor.SelectedIndex < 0 ? "Vendedor"
                         : CBoxComprador.SelectedIndex < 0 ? "Comprador"
                         : TboxTranspCNPJ.Text.Trim() != "" && TboxTranspNome.Text.Trim() == "" ? "Transp. Nome"
                         : null;
            if (falta != null)
            {
                MessageBox.Show("Preencha o campo " + falta + ".", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The parallel lists turn combo indexes back into Códigos.
            int numero = int.Parse(TboxNumero.Text.Trim());
            int vendedor = Vendedores[CBoxVendedor.SelectedIndex];
            int cliente = Clientes[CBoxComprador.SelectedIndex];

            //MONTA O XML DA NOTA
            DAO dao = new DAO
            {
                InfDAO = new InfDAO
                {
                    Id = "DAO" + numero,
                    NDAO = numero.ToString(),
                    DhEmi = DataEmissao.Value.ToString("yyyy-MM-ddTHH:mm:ss"),
                    DCompet = DataCompetencia.Value.ToString("yyyy-MM-dd"),
                    Vendedor = Representante(vendedor),
                    Comprador = Comprador(cliente),
                    Transp = Transportador(),
                }
            };
            // The path is relative to the working directory, so where the file lands depends on
            // where the program was started. GetFullPath stores an absolute path in caminhoXML,
            // which Carregar opens later. FileMode.Create overwrites any older file with the same
            // number.
            string caminho = Path.GetFullPath(Path.Combine("NFo", "DAO" + numero + ".xml"));
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            using (Stream escritor = new FileStream(caminho, FileMode.Create))
                new XmlSerializer(typeof(DAO)).Serialize(escritor, dao);

            //GRAVA AS LINHAS QUE A LISTAGEM LÊ
            if (NotaNova)
            {
                // The two link rows are inserted first. Their new IDs, read back as the highest ID
                // for this Numero, fill the vendedor and comprador columns of faturamento_nfo.
                Conexao.Exec_SQL("INSERT INTO faturamento_nfo_representante (Numero, ID_Venda_Representante) VALUES (?, ?)", numero, vendedor);
                IdRepresentante = Conexao.Exec_MAX_Int("SELECT MAX(ID) FROM faturamento_nfo_representante WHERE Numero = ?", numero);
                Conexao.Exec_SQL("INSERT INTO faturamento_nfo_comprador (Numero, ID_cad_cliente) VALUES (?, ?)", numero, cliente);
                IdComprador = Conexao.Exec_MAX_Int("SELECT MAX(ID) FROM faturamento_nfo_comprador WHERE Numero = ?", numero);
                Conexao.Exec_SQL("INSERT INTO faturamento_nfo (Numero, dh_emissao, dh_competencia, vendedor, comprador, caminhoXML) VALUES (?, ?, ?, ?, ?, ?)",
                                 numero, DataEmissao.Value, DataCompetencia.Value.Date, IdRepresentante, IdComprador, caminho);
            }
            else
            {
                // An edit rewrites the link rows that Carregar found, plus the note's dates and
                // path. Numero serves only as the key and is never changed.
                Conexao.Exec_SQL("UPDATE faturamento_nfo_representante SET ID_Venda_Representante = ? WHERE ID = ?", vendedor, IdRepresentante);
                Conexao.Exec_SQL("UPDATE faturamento_nfo_comprador SET ID_cad_cliente = ? WHERE ID = ?", cliente, IdComprador);
                Conexao.Exec_SQL("UPDATE faturamento_nfo SET dh_emissao = ?, dh_competencia = ?, caminhoXML = ? WHERE Numero = ?",
                                 DataEmissao.Value, DataCompetencia.Value.Date, caminho, numero);
            }

            // Closes the form when it was opened with ShowDialog and tells the caller the note was
            // saved.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The seller, from Venda_Representante: a CPF of 11 digits gives idCPF, otherwise idCNPJ.
        /// </summary>
        Vendedor Representante(int codigo)
        {
            DataRow r = Conexao.Get_DS("SELECT Nome, CPF, Telefone, EMAIL, Cidade FROM Venda_Representante WHERE Código = ?", codigo).Tables[0].Rows[0];
            Vendedor vendedor = Pessoa(r["CPF"].ToString());
            vendedor.Id = codigo.ToString();
            // TpVend follows the document kind Pessoa chose: "2" for a CPF and "1" for anything
            // else.
            vendedor.TpVend = vendedor.IdCPF != null ? "2" : "1";
            vendedor.XNome = r["Nome"].ToString();
            vendedor.Fone = r["Telefone"].ToString();
            vendedor.Email = r["EMAIL"].ToString();
            // Only the city part of the seller's address is filled.
            vendedor.End = Endereco(Convert.ToInt32(r["Cidade"]));
            return vendedor;
        }

        /// <summary>
        /// The buyer, from Cad_Cliente, in the same party block as the seller.
        /// </summary>
        Vendedor Comprador(int codigo)
        {
            DataRow r = Conexao.Get_DS("SELECT Nome, CPF, Telefone, EMAIL, Endereco, Numero, Bairro, Cidade, CEP FROM Cad_Cliente WHERE Código = ?", codigo).Tables[0].Rows[0];
            Vendedor comprador = Pessoa(r["CPF"].ToString());
            comprador.Id = codigo.ToString();
            comprador.XNome = r["Nome"].ToString();
            comprador.Fone = r["Telefone"].ToString();
            comprador.Email = r["EMAIL"].ToString();
            // Endereco never returns null, so the street fields from Cad_Cliente can be set on the
            // same object. CEP keeps only digits, so 12.345-678 becomes 12345678.
            comprador.End = Endereco(Convert.ToInt32(r["Cidade"]));
            comprador.End.XLgr = r["Endereco"].ToString();
            comprador.End.Nro = r["Numero"].ToString();
            comprador.End.XBairro = r["Bairro"].ToString();
            comprador.End.CEP = Digitos(r["CEP"].ToString());
            return comprador;
        }

        /// <summary>
        /// Decides by digit count after punctuation is stripped. For example, 111.222.333-44 gives
        /// 11 digits and an IdCPF, while any other count, including 14 or 0, gives an IdCNPJ.
        /// </summary>
        static Vendedor Pessoa(string documento)
        {
            string digitos = Digitos(documento);
            if (digitos.Length == 11)
                return new Vendedor { IdCPF = new IdCPF { CPF = digitos } };
            return new Vendedor { IdCNPJ = new IdCNPJ { CNPJ = digitos } };
        }

        /// <summary>
        /// The state comes from Cad_Estado, joined through Cad_Cidade.Região. An unknown city code
        /// returns an End with no fields set, so callers can still fill in the remaining fields.
        /// </summary>
        End Endereco(int cidade)
        {
            DataSet ds = Conexao.Get_DS("SELECT Cad_Cidade.Cidade, Cad_Cidade.IBGE, Cad_Estado.Estado FROM Cad_Cidade INNER JOIN Cad_Estado ON Cad_Cidade.Região = Cad_Estado.Código WHERE Cad_Cidade.Código = ?", cidade);
            if (ds.Tables[0].Rows.Count == 0)
                return new End();
            DataRow r = ds.Tables[0].Rows[0];
            return new End { CMun = r["IBGE"].ToString(), XMun = r["Cidade"].ToString(), UF = r["Estado"].ToString() };
        }

        /// <summary>
        /// The carrier, only when its CNPJ is given.
        /// </summary>
        Transp Transportador()
        {
            // A blank CNPJ means there is no carrier, and the note's Transp is then null.
            if (TboxTranspCNPJ.Text.Trim() == "")
                return null;
            IdTransp transp = new IdTransp { CNPJ = Digitos(TboxTranspCNPJ.Text), XNome = TboxTranspNome.Text.Trim() };
            if (CBoxTranspOrigem.SelectedIndex >= 0)
            {
                // Each chosen city is stored twice: its Cad_Cidade Código as text in the Interno
                // field, and its IBGE code from Cad_Cidade in CMunOr or CMunDest. An unselected
                // combo leaves both fields unset.
                transp.MunOrigemInterno = Cidades[CBoxTranspOrigem.SelectedIndex].ToString();
                transp.CMunOr = Conexao.Exec_MAX_String("SELECT IBGE FROM Cad_Cidade WHERE Código = ?", Cidades[CBoxTranspOrigem.SelectedIndex]);
            }
            if (CBoxTranspDestino.SelectedIndex >= 0)
            {
                transp.MunDestinoInterno = Cidades[CBoxTranspDestino.SelectedIndex].ToString();
                transp.CMunDest = Conexao.Exec_MAX_String("SELECT IBGE FROM Cad_Cidade WHERE Código = ?", Cidades[CBoxTranspDestino.SelectedIndex]);
            }
            return new Transp { IdTransp = transp };
        }

        static string Digitos(string texto)
        {
            // Keeps, in order, every character that char.IsDigit accepts; text without digits
            // gives an empty string.
            return new string(texto.Where(char.IsDigit).ToArray());
        }
    }
}
