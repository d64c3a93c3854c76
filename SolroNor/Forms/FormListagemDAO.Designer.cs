namespace SolroNor.Forms
{
    partial class FormListagemDAO
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListagemDAO));
            this.BtnEnviar = new System.Windows.Forms.Button();
            this.CBoxFiltro = new System.Windows.Forms.ComboBox();
            this.BtnLocalizar = new System.Windows.Forms.Button();
            this.TboxFiltro = new System.Windows.Forms.TextBox();
            this.DataFinal = new System.Windows.Forms.DateTimePicker();
            this.DataInicial = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.DataGridView = new System.Windows.Forms.DataGridView();
            this.BtnNovaNota = new System.Windows.Forms.Button();
            this.BtnConsultar = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CkboxExportaPeriodo = new System.Windows.Forms.CheckBox();
            this.BtnConsultaPDFGov = new System.Windows.Forms.Button();
            this.BtnExportarXML = new System.Windows.Forms.Button();
            this.Numero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataEmissao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataCompetencia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Vendedor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Comprador = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CaminhoXML = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Autorizado = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Enviado = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ChaveAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnEnviar
            // 
            this.BtnEnviar.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.BtnEnviar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.BtnEnviar.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.BtnEnviar.Location = new System.Drawing.Point(779, 87);
            this.BtnEnviar.Name = "BtnEnviar";
            this.BtnEnviar.Size = new System.Drawing.Size(131, 40);
            this.BtnEnviar.TabIndex = 19;
            this.BtnEnviar.Text = "Enviar NFo";
            this.BtnEnviar.UseVisualStyleBackColor = false;
            this.BtnEnviar.Click += new System.EventHandler(this.BtnEnviar_Click);
            // 
            // CBoxFiltro
            // 
            this.CBoxFiltro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBoxFiltro.FormattingEnabled = true;
            this.CBoxFiltro.Items.AddRange(new object[] {
            "Cliente",
            "Nota",
            "Série"});
            this.CBoxFiltro.Location = new System.Drawing.Point(294, 11);
            this.CBoxFiltro.Name = "CBoxFiltro";
            this.CBoxFiltro.Size = new System.Drawing.Size(63, 21);
            this.CBoxFiltro.TabIndex = 18;
            // 
            // BtnLocalizar
            // 
            this.BtnLocalizar.Location = new System.Drawing.Point(708, 10);
            this.BtnLocalizar.Name = "BtnLocalizar";
            this.BtnLocalizar.Size = new System.Drawing.Size(65, 23);
            this.BtnLocalizar.TabIndex = 17;
            this.BtnLocalizar.Text = "Localizar";
            this.BtnLocalizar.UseVisualStyleBackColor = true;
            this.BtnLocalizar.Click += new System.EventHandler(this.BtnLocalizar_Click);
            // 
            // TboxFiltro
            // 
            this.TboxFiltro.Location = new System.Drawing.Point(363, 11);
            this.TboxFiltro.Name = "TboxFiltro";
            this.TboxFiltro.Size = new System.Drawing.Size(339, 20);
            this.TboxFiltro.TabIndex = 16;
            // 
            // DataFinal
            // 
            this.DataFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DataFinal.Location = new System.Drawing.Point(168, 11);
            this.DataFinal.Name = "DataFinal";
            this.DataFinal.Size = new System.Drawing.Size(82, 20);
            this.DataFinal.TabIndex = 15;
            this.DataFinal.ValueChanged += new System.EventHandler(this.DataFinal_ValueChanged);
            // 
            // DataInicial
            // 
            this.DataInicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DataInicial.Location = new System.Drawing.Point(61, 11);
            this.DataInicial.Name = "DataInicial";
            this.DataInicial.Size = new System.Drawing.Size(82, 20);
            this.DataInicial.TabIndex = 14;
            this.DataInicial.ValueChanged += new System.EventHandler(this.DataInicial_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(256, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Filtro:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(149, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "a";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Periodo:";
            // 
            // DataGridView
            // 
            this.DataGridView.AllowUserToAddRows = false;
            this.DataGridView.AllowUserToDeleteRows = false;
            this.DataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Numero,
            this.DataEmissao,
            this.DataCompetencia,
            this.Vendedor,
            this.Comprador,
            this.CaminhoXML,
            this.Autorizado,
            this.Enviado,
            this.ChaveAcesso});
            this.DataGridView.EnableHeadersVisualStyles = false;
            this.DataGridView.Location = new System.Drawing.Point(12, 41);
            this.DataGridView.MultiSelect = false;
            this.DataGridView.Name = "DataGridView";
            this.DataGridView.ReadOnly = true;
            this.DataGridView.RowHeadersVisible = false;
            this.DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView.Size = new System.Drawing.Size(761, 327);
            this.DataGridView.TabIndex = 10;
            this.DataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
            // 
            // BtnNovaNota
            // 
            this.BtnNovaNota.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.BtnNovaNota.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.BtnNovaNota.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.BtnNovaNota.Location = new System.Drawing.Point(779, 41);
            this.BtnNovaNota.Name = "BtnNovaNota";
            this.BtnNovaNota.Size = new System.Drawing.Size(131, 40);
            this.BtnNovaNota.TabIndex = 20;
            this.BtnNovaNota.Text = "Nova Nota";
            this.BtnNovaNota.UseVisualStyleBackColor = false;
            this.BtnNovaNota.Click += new System.EventHandler(this.BtnNovaNota_Click);
            // 
            // BtnConsultar
            // 
            this.BtnConsultar.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.BtnConsultar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.BtnConsultar.ForeColor = System.Drawing.Color.FromArgb(128, 64, 64);
            this.BtnConsultar.Location = new System.Drawing.Point(779, 133);
            this.BtnConsultar.Name = "BtnConsultar";
            this.BtnConsultar.Size = new System.Drawing.Size(131, 40);
            this.BtnConsultar.TabIndex = 21;
            this.BtnConsultar.Text = "Consultar NFo";
            this.BtnConsultar.UseVisualStyleBackColor = false;
            this.BtnConsultar.Click += new System.EventHandler(this.BtnConsultar_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CkboxExportaPeriodo);
            this.groupBox1.Controls.Add(this.BtnConsultaPDFGov);
            this.groupBox1.Controls.Add(this.BtnExportarXML);
            this.groupBox1.Location = new System.Drawing.Point(779, 175);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(131, 194);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Funções";
            // 
            // CkboxExportaPeriodo
            // 
            this.CkboxExportaPeriodo.AutoSize = true;
            this.CkboxExportaPeriodo.Location = new System.Drawing.Point(7, 80);
            this.CkboxExportaPeriodo.Name = "CkboxExportaPeriodo";
            this.CkboxExportaPeriodo.Size = new System.Drawing.Size(112, 17);
            this.CkboxExportaPeriodo.TabIndex = 25;
            this.CkboxExportaPeriodo.Text = "Todos do Período";
            this.CkboxExportaPeriodo.UseVisualStyleBackColor = true;
            // 
            // BtnConsultaPDFGov
            // 
            this.BtnConsultaPDFGov.BackColor = System.Drawing.SystemColors.Control;
            this.BtnConsultaPDFGov.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnConsultaPDFGov.ForeColor = System.Drawing.Color.Black;
            this.BtnConsultaPDFGov.Location = new System.Drawing.Point(6, 50);
            this.BtnConsultaPDFGov.Name = "BtnConsultaPDFGov";
            this.BtnConsultaPDFGov.Size = new System.Drawing.Size(119, 29);
            this.BtnConsultaPDFGov.TabIndex = 24;
            this.BtnConsultaPDFGov.Text = "Consultar PDF Gov.";
            this.BtnConsultaPDFGov.UseVisualStyleBackColor = false;
            this.BtnConsultaPDFGov.Click += new System.EventHandler(this.BtnConsultaPDFGov_Click);
            // 
            // BtnExportarXML
            // 
            this.BtnExportarXML.BackColor = System.Drawing.SystemColors.Control;
            this.BtnExportarXML.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnExportarXML.ForeColor = System.Drawing.Color.Black;
            this.BtnExportarXML.Location = new System.Drawing.Point(6, 19);
            this.BtnExportarXML.Name = "BtnExportarXML";
            this.BtnExportarXML.Size = new System.Drawing.Size(119, 29);
            this.BtnExportarXML.TabIndex = 23;
            this.BtnExportarXML.Text = "Exportar XML";
            this.BtnExportarXML.UseVisualStyleBackColor = false;
            this.BtnExportarXML.Click += new System.EventHandler(this.BtnExportarXML_Click);
            // 
            // Numero
            // 
            this.Numero.HeaderText = "Numero";
            this.Numero.Name = "Numero";
            this.Numero.ReadOnly = true;
            this.Numero.Width = 80;
            // 
            // DataEmissao
            // 
            this.DataEmissao.HeaderText = "Emissão";
            this.DataEmissao.Name = "DataEmissao";
            this.DataEmissao.ReadOnly = true;
            this.DataEmissao.Width = 120;
            // 
            // DataCompetencia
            // 
            this.DataCompetencia.HeaderText = "Competência";
            this.DataCompetencia.Name = "DataCompetencia";
            this.DataCompetencia.ReadOnly = true;
            this.DataCompetencia.Width = 80;
            // 
            // Vendedor
            // 
            this.Vendedor.HeaderText = "Vendedor";
            this.Vendedor.Name = "Vendedor";
            this.Vendedor.ReadOnly = true;
            this.Vendedor.Width = 250;
            // 
            // Comprador
            // 
            this.Comprador.HeaderText = "Comprador";
            this.Comprador.Name = "Comprador";
            this.Comprador.ReadOnly = true;
            this.Comprador.Width = 210;
            // 
            // CaminhoXML
            // 
            this.CaminhoXML.HeaderText = "CaminhoXML";
            this.CaminhoXML.Name = "CaminhoXML";
            this.CaminhoXML.ReadOnly = true;
            this.CaminhoXML.Visible = false;
            // 
            // Autorizado
            // 
            this.Autorizado.HeaderText = "Autorizado";
            this.Autorizado.Name = "Autorizado";
            this.Autorizado.ReadOnly = true;
            this.Autorizado.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Autorizado.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Autorizado.Visible = false;
            // 
            // Enviado
            // 
            this.Enviado.HeaderText = "Enviado";
            this.Enviado.Name = "Enviado";
            this.Enviado.ReadOnly = true;
            this.Enviado.Visible = false;
            // 
            // ChaveAcesso
            // 
            this.ChaveAcesso.HeaderText = "ChaveAcesso";
            this.ChaveAcesso.Name = "ChaveAcesso";
            this.ChaveAcesso.ReadOnly = true;
            this.ChaveAcesso.Visible = false;
            // 
            // FormListagemDAO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(918, 375);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BtnConsultar);
            this.Controls.Add(this.BtnNovaNota);
            this.Controls.Add(this.BtnEnviar);
            this.Controls.Add(this.CBoxFiltro);
            this.Controls.Add(this.BtnLocalizar);
            this.Controls.Add(this.TboxFiltro);
            this.Controls.Add(this.DataFinal);
            this.Controls.Add(this.DataInicial);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DataGridView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormListagemDAO";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Gerenciador NF-e Ouro";
            this.Load += new System.EventHandler(this.FormListagemDAO_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button BtnEnviar;
        private System.Windows.Forms.ComboBox CBoxFiltro;
        private System.Windows.Forms.Button BtnLocalizar;
        private System.Windows.Forms.TextBox TboxFiltro;
        private System.Windows.Forms.DateTimePicker DataFinal;
        private System.Windows.Forms.DateTimePicker DataInicial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView DataGridView;
        private System.Windows.Forms.Button BtnNovaNota;
        private System.Windows.Forms.Button BtnConsultar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox CkboxExportaPeriodo;
        private System.Windows.Forms.Button BtnConsultaPDFGov;
        private System.Windows.Forms.Button BtnExportarXML;
        private System.Windows.Forms.DataGridViewTextBoxColumn Numero;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataEmissao;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataCompetencia;
        private System.Windows.Forms.DataGridViewTextBoxColumn Vendedor;
        private System.Windows.Forms.DataGridViewTextBoxColumn Comprador;
        private System.Windows.Forms.DataGridViewTextBoxColumn CaminhoXML;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Autorizado;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enviado;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChaveAcesso;
    }
}
