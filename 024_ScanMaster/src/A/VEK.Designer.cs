namespace A
{
    partial class VEK
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void CC()
        {
            System.ComponentModel.ComponentResourceManager resources = null;

            try
            {
                this.cdg = new System.ComponentModel.Container();
                resources = new System.ComponentModel.ComponentResourceManager(typeof(VEK));
                this.cjv = new System.Windows.Forms.Timer(this.cdg);
                this.cjw = new System.Windows.Forms.ImageList(this.cdg);
                this.cjx = new System.Windows.Forms.ImageList(this.cdg);
                this.cjz = new System.Windows.Forms.ToolTip(this.cdg);
                this.cic = new Ixtador.Forms.NumericTextBox();
                this.cid = new Ixtador.Forms.NumericTextBox();
                this.cif = new Ixtador.Forms.NumericTextBox();
                this.cie = new Ixtador.Forms.NumericTextBox();
                this.chr = new DevComponents.DotNetBar.ButtonX();
                this.cht = new DevComponents.DotNetBar.ButtonX();
                this.chu = new DevComponents.DotNetBar.ButtonX();
                this.chq = new DevComponents.DotNetBar.ButtonX();
                this.chv = new DevComponents.DotNetBar.ButtonX();
                this.chw = new DevComponents.DotNetBar.ButtonX();
                this.chx = new DevComponents.DotNetBar.ButtonX();
                this.chy = new DevComponents.DotNetBar.ButtonX();
                this.chs = new DevComponents.DotNetBar.ButtonX();
                this.cnh = new DevComponents.DotNetBar.ButtonX();
                this.cni = new DevComponents.DotNetBar.ButtonX();
                this.cnj = new DevComponents.DotNetBar.ButtonX();
                this.cfz = new Ixtador.Forms.NumericTextBox();
                this.cka = new DevComponents.DotNetBar.ButtonX();
                this.ckb = new DevComponents.DotNetBar.ButtonX();
                this.cjy = new Ixtador.Forms.IxtadorRichTextBox();
                this.cgu = new DevComponents.DotNetBar.TabControl();
                this.cjf = new DevComponents.DotNetBar.TabControlPanel();
                this.ckr = new DevComponents.DotNetBar.PanelEx();
                this.cef = new DevComponents.DotNetBar.PanelControl();
                this.cig = new System.Windows.Forms.TreeView();
                this.cdz = new DevComponents.DotNetBar.Bar();
                this.ced = new DevComponents.DotNetBar.LabelItem();
                this.cdu = new DevComponents.DotNetBar.ButtonItem();
                this.cdv = new DevComponents.DotNetBar.ButtonItem();
                this.cdw = new DevComponents.DotNetBar.ButtonItem();
                this.cdx = new DevComponents.DotNetBar.ButtonItem();
                this.cdy = new DevComponents.DotNetBar.ButtonItem();
                this.cdt = new DevComponents.DotNetBar.ButtonItem();
                this.cgy = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cja = new DevComponents.DotNetBar.PanelControl();
                this.cnm = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.cme = new Ixtador.Forms.NumericTextBox();
                this.cmf = new DevComponents.DotNetBar.LabelX();
                this.chk = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.ciz = new DevComponents.DotNetBar.LabelX();
                this.chl = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.ciy = new Ixtador.Forms.NumericTextBox();
                this.cix = new DevComponents.DotNetBar.LabelX();
                this.ciw = new DevComponents.DotNetBar.LabelX();
                this.cgz = new DevComponents.DotNetBar.PanelControl();
                this.cmk = new Ixtador.Forms.NumericTextBox();
                this.cml = new DevComponents.DotNetBar.LabelX();
                this.cmm = new Ixtador.Forms.NumericTextBox();
                this.cmn = new DevComponents.DotNetBar.LabelX();
                this.cmo = new Ixtador.Forms.NumericTextBox();
                this.cmp = new DevComponents.DotNetBar.LabelX();
                this.cmq = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.cmc = new Ixtador.Forms.NumericTextBox();
                this.cmd = new DevComponents.DotNetBar.LabelX();
                this.chi = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.cdp = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cdq = new Ixtador.Forms.NumericTextBox();
                this.cdr = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cio = new DevComponents.DotNetBar.LabelX();
                this.cin = new DevComponents.DotNetBar.LabelX();
                this.cim = new DevComponents.DotNetBar.LabelX();
                this.cil = new DevComponents.DotNetBar.LabelX();
                this.chb = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cds = new Ixtador.Forms.NumericTextBox();
                this.chd = new Ixtador.Forms.NumericTextBox();
                this.che = new Ixtador.Forms.NumericTextBox();
                this.chf = new Ixtador.Forms.NumericTextBox();
                this.cik = new DevComponents.DotNetBar.LabelX();
                this.cij = new DevComponents.DotNetBar.LabelX();
                this.cii = new DevComponents.DotNetBar.LabelX();
                this.cih = new DevComponents.DotNetBar.LabelX();
                this.cje = new DevComponents.DotNetBar.PanelControl();
                this.chj = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cmg = new DevComponents.DotNetBar.LabelX();
                this.chn = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cjd = new DevComponents.DotNetBar.LabelX();
                this.cmh = new Ixtador.Forms.NumericTextBox();
                this.cjc = new DevComponents.DotNetBar.LabelX();
                this.cjb = new DevComponents.DotNetBar.LabelX();
                this.chp = new Ixtador.Forms.NumericTextBox();
                this.cha = new DevComponents.DotNetBar.PanelControl();
                this.cma = new DevComponents.DotNetBar.LabelX();
                this.cmb = new Ixtador.Forms.NumericTextBox();
                this.civ = new DevComponents.DotNetBar.LabelX();
                this.cho = new Ixtador.Forms.NumericTextBox();
                this.ciu = new DevComponents.DotNetBar.LabelX();
                this.chg = new Ixtador.Forms.NumericTextBox();
                this.chm = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cit = new DevComponents.DotNetBar.LabelX();
                this.chc = new Ixtador.Forms.NumericTextBox();
                this.ciq = new DevComponents.DotNetBar.LabelX();
                this.cip = new DevComponents.DotNetBar.LabelX();
                this.chh = new Ixtador.Forms.NumericTextBox();
                this.cis = new DevComponents.DotNetBar.LabelX();
                this.cir = new Ixtador.Forms.NumericTextBox();
                this.cgt = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.cku = new DevComponents.DotNetBar.TabControlPanel();
                this.ckw = new DevComponents.DotNetBar.PanelEx();
                this.ckx = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cnk = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.cnl = new DevComponents.DotNetBar.LabelX();
                this.cky = new Ixtador.Forms.NumericTextBox();
                this.ckz = new DevComponents.DotNetBar.LabelX();
                this.cla = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.clb = new Ixtador.Forms.NumericTextBox();
                this.clc = new DevComponents.DotNetBar.LabelX();
                this.cld = new DevComponents.DotNetBar.LabelX();
                this.cle = new DevComponents.DotNetBar.LabelX();
                this.clf = new DevComponents.DotNetBar.LabelX();
                this.clg = new Ixtador.Forms.NumericTextBox();
                this.clh = new DevComponents.DotNetBar.LabelX();
                this.cli = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.clj = new DevComponents.Editors.ComboItem();
                this.clk = new DevComponents.Editors.ComboItem();
                this.cll = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.clm = new DevComponents.Editors.ComboItem();
                this.cln = new DevComponents.Editors.ComboItem();
                this.clo = new DevComponents.Editors.ComboItem();
                this.clp = new DevComponents.Editors.ComboItem();
                this.ckv = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.cjq = new DevComponents.DotNetBar.TabControlPanel();
                this.cee = new DevComponents.DotNetBar.PanelControl();
                this.cng = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cgq = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cjo = new DevComponents.DotNetBar.LabelX();
                this.cjp = new DevComponents.DotNetBar.LabelX();
                this.cjn = new DevComponents.DotNetBar.LabelX();
                this.cjm = new DevComponents.DotNetBar.LabelX();
                this.cjl = new System.Windows.Forms.PictureBox();
                this.cjk = new System.Windows.Forms.PictureBox();
                this.cjg = new DevComponents.DotNetBar.LabelX();
                this.cjj = new System.Windows.Forms.PictureBox();
                this.cjh = new DevComponents.DotNetBar.LabelX();
                this.cji = new System.Windows.Forms.PictureBox();
                this.cgx = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cia = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.cib = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chz = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cgv = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cgw = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.cgs = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.ckg = new DevComponents.DotNetBar.TabControlPanel();
                this.cki = new DevComponents.DotNetBar.PanelEx();
                this.ckt = new System.Windows.Forms.Panel();
                this.cmi = new Ixtador.Forms.NumericTextBox();
                this.cmj = new DevComponents.DotNetBar.LabelX();
                this.ckj = new Ixtador.Forms.NumericTextBox();
                this.ckp = new DevComponents.DotNetBar.LabelX();
                this.ckk = new DevComponents.DotNetBar.LabelX();
                this.cko = new DevComponents.DotNetBar.LabelX();
                this.ckl = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.ckm = new Ixtador.Forms.NumericTextBox();
                this.ckn = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.ckq = new DevComponents.DotNetBar.LabelX();
                this.ckh = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.cjs = new DevComponents.DotNetBar.TabControlPanel();
                this.ceg = new DevComponents.DotNetBar.PanelControl();
                this.cfs = new DevComponents.DotNetBar.TabControl();
                this.cfq = new DevComponents.DotNetBar.TabControlPanel();
                this.clq = new DevComponents.DotNetBar.PanelEx();
                this.ckc = new JMJ();
                this.cke = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.ckf = new DevComponents.DotNetBar.LabelX();
                this.cfr = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.cgp = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.clz = new DevComponents.DotNetBar.ButtonX();
                this.clv = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.clt = new DevComponents.DotNetBar.ButtonX();
                this.clu = new DevComponents.DotNetBar.ButtonX();
                this.clr = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.cls = new DevComponents.DotNetBar.LabelX();
                this.cjr = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.cft = new DevComponents.DotNetBar.LabelX();
                this.cgr = new DevComponents.DotNetBar.TabItem(this.cdg);
                this.cfn = new DevComponents.DotNetBar.PanelControl();
                this.cff = new DevComponents.DotNetBar.Bar();
                this.cey = new System.Windows.Forms.Panel();
                this.cfg = new RFK();
                this.cfh = new RFK();
                this.cfi = new RFK();
                this.cfj = new RFK();
                this.cex = new System.Windows.Forms.Panel();
                this.cfk = new RFK();
                this.cem = new DevComponents.DotNetBar.CheckBoxItem();
                this.cew = new DevComponents.DotNetBar.ControlContainerItem();
                this.clw = new DevComponents.DotNetBar.CheckBoxItem();
                this.clx = new DevComponents.DotNetBar.ControlContainerItem();
                this.cly = new DevComponents.DotNetBar.CheckBoxItem();
                this.cek = new DevComponents.DotNetBar.LabelItem();
                this.cep = new DevComponents.DotNetBar.ControlContainerItem();
                this.cmr = new DevComponents.DotNetBar.ButtonItem();
                this.cms = new DevComponents.DotNetBar.ButtonItem();
                this.cmt = new DevComponents.DotNetBar.ButtonItem();
                this.cmu = new DevComponents.DotNetBar.ButtonItem();
                this.cmv = new DevComponents.DotNetBar.ButtonItem();
                this.cga = new DevComponents.DotNetBar.ComboBoxItem();
                this.cel = new DevComponents.DotNetBar.ControlContainerItem();
                this.cfm = new DevComponents.DotNetBar.Bar();
                this.cev = new System.Windows.Forms.Panel();
                this.ceu = new System.Windows.Forms.Panel();
                this.cgc = new RFK();
                this.cgd = new RFK();
                this.cfu = new RFK();
                this.ceo = new System.Windows.Forms.Panel();
                this.cgf = new RFK();
                this.cge = new RFK();
                this.cgb = new RFK();
                this.cet = new System.Windows.Forms.Panel();
                this.cfy = new RFK();
                this.cfw = new RFK();
                this.cfx = new RFK();
                this.cfv = new RFK();
                this.cks = new DevComponents.DotNetBar.ControlContainerItem();
                this.cgg = new DevComponents.DotNetBar.LabelItem();
                this.cez = new DevComponents.DotNetBar.ControlContainerItem();
                this.cej = new DevComponents.DotNetBar.LabelItem();
                this.ces = new DevComponents.DotNetBar.ControlContainerItem();
                this.cei = new DevComponents.DotNetBar.LabelItem();
                this.cer = new DevComponents.DotNetBar.ControlContainerItem();
                this.ceh = new DevComponents.DotNetBar.LabelItem();
                this.cen = new DevComponents.DotNetBar.ControlContainerItem();
                this.cmw = new ScanMaster.CadForms.ThreeStateButtonItem();
                this.cmx = new DevComponents.DotNetBar.ButtonItem();
                this.cmy = new DevComponents.DotNetBar.ButtonItem();
                this.cmz = new DevComponents.DotNetBar.ButtonItem();
                this.cna = new DevComponents.DotNetBar.ButtonItem();
                this.cfb = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.ckd = new DevComponents.DotNetBar.PanelEx();
                this.cdl = new System.Windows.Forms.ContextMenuStrip(this.cdg);
                this.cdk = new System.Windows.Forms.ToolStripMenuItem();
                this.cdj = new System.Windows.Forms.ToolStripMenuItem();
                this.cdi = new System.Windows.Forms.ToolStripMenuItem();
                this.cdh = new System.Windows.Forms.ToolStripMenuItem();
                this.cfo = new DevComponents.DotNetBar.ControlContainerItem();
                this.cju = new DevComponents.Editors.ComboItem();
                this.cjt = new DevComponents.Editors.ComboItem();
                this.cfp = new DevComponents.DotNetBar.ControlContainerItem();
                this.cgl = new DevComponents.DotNetBar.ControlContainerItem();
                this.cgo = new DevComponents.DotNetBar.CheckBoxItem();
                this.cgj = new DevComponents.DotNetBar.RibbonTabItemGroup();
                this.cgi = new DevComponents.DotNetBar.RibbonTabItem();
                this.cfl = new DevComponents.DotNetBar.ControlContainerItem();
                this.cfa = new DevComponents.DotNetBar.ControlContainerItem();
                this.cdm = new DevComponents.DotNetBar.ControlContainerItem();
                this.cdo = new DevComponents.Editors.ComboItem();
                this.cdn = new DevComponents.Editors.ComboItem();
                this.cfd = new DevComponents.DotNetBar.ItemContainer();
                this.cfc = new DevComponents.DotNetBar.ButtonItem();
                this.cfe = new DevComponents.DotNetBar.ControlContainerItem();
                this.ceq = new DevComponents.DotNetBar.ControlContainerItem();
                this.cec = new DevComponents.DotNetBar.ControlContainerItem();
                this.ceb = new DevComponents.DotNetBar.ComboBoxItem();
                this.cea = new DevComponents.DotNetBar.ControlContainerItem();
                this.cgk = new DevComponents.DotNetBar.ButtonItem();
                this.cgh = new DevComponents.DotNetBar.ButtonItem();
                this.cnb = new DevComponents.DotNetBar.ButtonItem();
                this.cnc = new DevComponents.DotNetBar.ButtonItem();
                this.cnd = new DevComponents.DotNetBar.ButtonItem();
                this.cne = new DevComponents.DotNetBar.ButtonItem();
                this.cnf = new DevComponents.DotNetBar.ButtonItem();
                this.cgm = new RFK();
                this.cgn = new RFK();
                ((System.ComponentModel.ISupportInitialize)(this.cgu)).BeginInit();
                this.cgu.SuspendLayout();
                this.cjf.SuspendLayout();
                this.ckr.SuspendLayout();
                this.cef.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cdz)).BeginInit();
                this.cgy.SuspendLayout();
                this.cja.SuspendLayout();
                this.cgz.SuspendLayout();
                this.cje.SuspendLayout();
                this.cha.SuspendLayout();
                this.cku.SuspendLayout();
                this.ckw.SuspendLayout();
                this.ckx.SuspendLayout();
                this.cjq.SuspendLayout();
                this.cee.SuspendLayout();
                this.cng.SuspendLayout();
                this.cgq.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cjl)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.cjk)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.cjj)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.cji)).BeginInit();
                this.cgx.SuspendLayout();
                this.cgw.SuspendLayout();
                this.ckg.SuspendLayout();
                this.cki.SuspendLayout();
                this.ckt.SuspendLayout();
                this.cjs.SuspendLayout();
                this.ceg.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cfs)).BeginInit();
                this.cfs.SuspendLayout();
                this.cfq.SuspendLayout();
                this.clq.SuspendLayout();
                this.cgp.SuspendLayout();
                this.cfn.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cff)).BeginInit();
                this.cff.SuspendLayout();
                this.cey.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cfm)).BeginInit();
                this.cfm.SuspendLayout();
                this.cev.SuspendLayout();
                this.ceu.SuspendLayout();
                this.ceo.SuspendLayout();
                this.cet.SuspendLayout();
                this.ckd.SuspendLayout();
                this.cdl.SuspendLayout();
                this.SuspendLayout();
                // 
                // cjv
                // 
                this.cjv.Enabled = ROK.A(110594) != 0;
                this.cjv.Interval = ROK.A(110598);
                // 
                // cjw
                // 
                this.cjw.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(QOK.A(222279))));
                this.cjw.TransparentColor = System.Drawing.Color.Transparent;
                this.cjw.Images.SetKeyName(ROK.A(110602), QOK.A(222324));
                this.cjw.Images.SetKeyName(ROK.A(110606), QOK.A(222351));
                // 
                // cjx
                // 
                this.cjx.ColorDepth = (System.Windows.Forms.ColorDepth)ROK.A(110610);
                resources.ApplyResources(this.cjx, QOK.A(222382));
                this.cjx.TransparentColor = System.Drawing.Color.Transparent;
                // 
                // cic
                // 
                this.cic.AllowEmptyText = ROK.A(110614) != 0;
                this.cic.AllowEqualToMaximumLimit = ROK.A(110618) != 0;
                this.cic.AllowEqualToMinimumLimit = ROK.A(110622) != 0;
                this.cic.AllowIntegersOnly = ROK.A(110626) != 0;
                this.cic.BackColor = System.Drawing.SystemColors.Window;
                this.cic.ErrorMessageShowingDelay = ROK.A(110630);
                resources.ApplyResources(this.cic, QOK.A(222403));
                this.cic.MaximumAllowed = ROK.esw(110634);
                this.cic.MinimumAllowed = ROK.esw(110638);
                this.cic.Name = QOK.A(222403);
                this.cic.NegativeNotAllowed = ROK.A(110642) != 0;
                this.cic.ShowErrorMessageAtTextChange = ROK.A(110646) != 0;
                this.cic.ShowScientificNotations = ROK.A(110650) != 0;
                this.cic.ShowWatermarkText = ROK.A(110654) != 0;
                this.cic.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cic.TextBoxValue = ROK.esw(110658);
                this.cic.TextFormat = QOK.A(83010);
                this.cic.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cjz.SetToolTip(this.cic, resources.GetString(QOK.A(222422)));
                this.cic.UseDefaultTabOrder = ROK.A(110662) != 0;
                this.cic.WatermarkText = "";
                this.cic.ZeroNotAllowed = ROK.A(110666) != 0;
                this.cic.ValueEnteringStarted += new System.EventHandler(this.DB);
                this.cic.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.F);
                this.cic.Leave += new System.EventHandler(this.HB);
                // 
                // cid
                // 
                this.cid.AllowEmptyText = ROK.A(110670) != 0;
                this.cid.AllowEqualToMaximumLimit = ROK.A(110674) != 0;
                this.cid.AllowEqualToMinimumLimit = ROK.A(110678) != 0;
                this.cid.AllowIntegersOnly = ROK.A(110682) != 0;
                this.cid.BackColor = System.Drawing.SystemColors.Window;
                this.cid.ErrorMessageShowingDelay = ROK.A(110686);
                resources.ApplyResources(this.cid, QOK.A(222457));
                this.cid.MaximumAllowed = ROK.esw(110690);
                this.cid.MinimumAllowed = ROK.esw(110694);
                this.cid.Name = QOK.A(222457);
                this.cid.NegativeNotAllowed = ROK.A(110698) != 0;
                this.cid.ShowErrorMessageAtTextChange = ROK.A(110702) != 0;
                this.cid.ShowScientificNotations = ROK.A(110706) != 0;
                this.cid.ShowWatermarkText = ROK.A(110710) != 0;
                this.cid.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cid.TextBoxValue = ROK.esw(110714);
                this.cid.TextFormat = QOK.A(83010);
                this.cid.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cjz.SetToolTip(this.cid, resources.GetString(QOK.A(222476)));
                this.cid.UseDefaultTabOrder = ROK.A(110718) != 0;
                this.cid.WatermarkText = "";
                this.cid.ZeroNotAllowed = ROK.A(110722) != 0;
                this.cid.ValueEnteringStarted += new System.EventHandler(this.DB);
                this.cid.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.E);
                this.cid.Leave += new System.EventHandler(this.GB);
                // 
                // cif
                // 
                this.cif.AllowEmptyText = ROK.A(110726) != 0;
                this.cif.AllowEqualToMaximumLimit = ROK.A(110730) != 0;
                this.cif.AllowEqualToMinimumLimit = ROK.A(110734) != 0;
                this.cif.AllowIntegersOnly = ROK.A(110738) != 0;
                this.cif.BackColor = System.Drawing.SystemColors.Window;
                this.cif.ErrorMessageShowingDelay = ROK.A(110742);
                resources.ApplyResources(this.cif, QOK.A(222511));
                this.cif.MaximumAllowed = ROK.esw(110746);
                this.cif.MinimumAllowed = ROK.esw(110750);
                this.cif.Name = QOK.A(222511);
                this.cif.NegativeNotAllowed = ROK.A(110754) != 0;
                this.cif.ShowErrorMessageAtTextChange = ROK.A(110758) != 0;
                this.cif.ShowScientificNotations = ROK.A(110762) != 0;
                this.cif.ShowWatermarkText = ROK.A(110766) != 0;
                this.cif.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cif.TextBoxValue = ROK.esw(110770);
                this.cif.TextFormat = QOK.A(83010);
                this.cif.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cjz.SetToolTip(this.cif, resources.GetString(QOK.A(222534)));
                this.cif.UseDefaultTabOrder = ROK.A(110774) != 0;
                this.cif.WatermarkText = "";
                this.cif.ZeroNotAllowed = ROK.A(110778) != 0;
                this.cif.ValueEnteringStarted += new System.EventHandler(this.DB);
                this.cif.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.C);
                this.cif.Leave += new System.EventHandler(this.EB);
                // 
                // cie
                // 
                this.cie.AllowEmptyText = ROK.A(110782) != 0;
                this.cie.AllowEqualToMaximumLimit = ROK.A(110786) != 0;
                this.cie.AllowEqualToMinimumLimit = ROK.A(110790) != 0;
                this.cie.AllowIntegersOnly = ROK.A(110794) != 0;
                this.cie.BackColor = System.Drawing.SystemColors.Window;
                this.cie.ErrorMessageShowingDelay = ROK.A(110798);
                resources.ApplyResources(this.cie, QOK.A(222573));
                this.cie.MaximumAllowed = ROK.esw(110802);
                this.cie.MinimumAllowed = ROK.esw(110806);
                this.cie.Name = QOK.A(222573);
                this.cie.NegativeNotAllowed = ROK.A(110810) != 0;
                this.cie.ShowErrorMessageAtTextChange = ROK.A(110814) != 0;
                this.cie.ShowScientificNotations = ROK.A(110818) != 0;
                this.cie.ShowWatermarkText = ROK.A(110822) != 0;
                this.cie.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cie.TextBoxValue = ROK.esw(110826);
                this.cie.TextFormat = QOK.A(83010);
                this.cie.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cjz.SetToolTip(this.cie, resources.GetString(QOK.A(222604)));
                this.cie.UseDefaultTabOrder = ROK.A(110830) != 0;
                this.cie.WatermarkText = "";
                this.cie.ZeroNotAllowed = ROK.A(110834) != 0;
                this.cie.ValueEnteringStarted += new System.EventHandler(this.DB);
                this.cie.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.D);
                this.cie.Leave += new System.EventHandler(this.FB);
                // 
                // chr
                // 
                this.chr.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110838);
                this.chr.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110842);
                this.chr.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextTopMiddle));
                resources.ApplyResources(this.chr, QOK.A(222651));
                this.chr.Name = QOK.A(222651);
                this.cjz.SetToolTip(this.chr, resources.GetString(QOK.A(222686)));
                this.chr.Click += new System.EventHandler(this.NB);
                // 
                // cht
                // 
                this.cht.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110846);
                this.cht.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110850);
                this.cht.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextMiddleLeft));
                resources.ApplyResources(this.cht, QOK.A(222737));
                this.cht.Name = QOK.A(222737);
                this.cjz.SetToolTip(this.cht, resources.GetString(QOK.A(222774)));
                this.cht.Click += new System.EventHandler(this.NB);
                // 
                // chu
                // 
                this.chu.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110854);
                this.chu.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110858);
                this.chu.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextBottomRight));
                resources.ApplyResources(this.chu, QOK.A(222827));
                this.chu.Name = QOK.A(222827);
                this.cjz.SetToolTip(this.chu, resources.GetString(QOK.A(222866)));
                this.chu.Click += new System.EventHandler(this.NB);
                // 
                // chq
                // 
                this.chq.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110862);
                this.chq.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110866);
                this.chq.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextMiddleRight));
                resources.ApplyResources(this.chq, QOK.A(222921));
                this.chq.Name = QOK.A(222921);
                this.cjz.SetToolTip(this.chq, resources.GetString(QOK.A(222960)));
                this.chq.Click += new System.EventHandler(this.NB);
                // 
                // chv
                // 
                this.chv.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110870);
                this.chv.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110874);
                this.chv.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTexBottomLeft));
                resources.ApplyResources(this.chv, QOK.A(223015));
                this.chv.Name = QOK.A(223015);
                this.cjz.SetToolTip(this.chv, resources.GetString(QOK.A(223052)));
                this.chv.Click += new System.EventHandler(this.NB);
                // 
                // chw
                // 
                this.chw.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110878);
                this.chw.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110882);
                this.chw.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextCenter));
                resources.ApplyResources(this.chw, QOK.A(223105));
                this.chw.Name = QOK.A(223105);
                this.cjz.SetToolTip(this.chw, resources.GetString(QOK.A(223134)));
                this.chw.Click += new System.EventHandler(this.NB);
                // 
                // chx
                // 
                this.chx.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110886);
                this.chx.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110890);
                this.chx.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextTopRight));
                resources.ApplyResources(this.chx, QOK.A(223179));
                this.chx.Name = QOK.A(223179);
                this.cjz.SetToolTip(this.chx, resources.GetString(QOK.A(223212)));
                this.chx.Click += new System.EventHandler(this.NB);
                // 
                // chy
                // 
                this.chy.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110894);
                this.chy.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110898);
                this.chy.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextTopLeft));
                resources.ApplyResources(this.chy, QOK.A(223261));
                this.chy.Name = QOK.A(223261);
                this.cjz.SetToolTip(this.chy, resources.GetString(QOK.A(223292)));
                this.chy.Click += new System.EventHandler(this.NB);
                // 
                // chs
                // 
                this.chs.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110902);
                this.chs.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110906);
                this.chs.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextBottomMiddle));
                resources.ApplyResources(this.chs, QOK.A(223339));
                this.chs.Name = QOK.A(223339);
                this.cjz.SetToolTip(this.chs, resources.GetString(QOK.A(223380)));
                this.chs.Click += new System.EventHandler(this.NB);
                // 
                // cnh
                // 
                this.cnh.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110910);
                this.cnh.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110914);
                this.cnh.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextMiddleLeft));
                resources.ApplyResources(this.cnh, QOK.A(223437));
                this.cnh.Name = QOK.A(223437);
                this.cjz.SetToolTip(this.cnh, resources.GetString(QOK.A(223478)));
                this.cnh.Click += new System.EventHandler(this.OB);
                // 
                // cni
                // 
                this.cni.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110918);
                this.cni.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110922);
                this.cni.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextMiddleRight));
                resources.ApplyResources(this.cni, QOK.A(223535));
                this.cni.Name = QOK.A(223535);
                this.cjz.SetToolTip(this.cni, resources.GetString(QOK.A(223578)));
                this.cni.Click += new System.EventHandler(this.OB);
                // 
                // cnj
                // 
                this.cnj.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110926);
                this.cnj.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110930);
                this.cnj.Image = ((System.Drawing.Image)(ToolbarImageResources.AlignTextCenter));
                resources.ApplyResources(this.cnj, QOK.A(223637));
                this.cnj.Name = QOK.A(223637);
                this.cjz.SetToolTip(this.cnj, resources.GetString(QOK.A(223682)));
                this.cnj.Click += new System.EventHandler(this.OB);
                // 
                // cfz
                // 
                this.cfz.AllowEmptyText = ROK.A(110934) != 0;
                this.cfz.AllowEqualToMaximumLimit = ROK.A(110938) != 0;
                this.cfz.AllowEqualToMinimumLimit = ROK.A(110942) != 0;
                this.cfz.AllowIntegersOnly = ROK.A(110946) != 0;
                this.cfz.BackColor = System.Drawing.SystemColors.Window;
                resources.ApplyResources(this.cfz, QOK.A(201584));
                this.cfz.ErrorMessageShowingDelay = ROK.A(110950);
                this.cfz.MaximumAllowed = ROK.esw(110954);
                this.cfz.MinimumAllowed = ROK.esw(110958);
                this.cfz.Name = QOK.A(201584);
                this.cfz.NegativeNotAllowed = ROK.A(110962) != 0;
                this.cfz.ShowErrorMessageAtTextChange = ROK.A(110966) != 0;
                this.cfz.ShowScientificNotations = ROK.A(110970) != 0;
                this.cfz.ShowWatermarkText = ROK.A(110974) != 0;
                this.cfz.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cfz.TextBoxValue = ROK.esw(110978);
                this.cfz.TextFormat = QOK.A(83010);
                this.cfz.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cfz.UseDefaultTabOrder = ROK.A(110982) != 0;
                this.cfz.WatermarkText = "";
                this.cfz.ZeroNotAllowed = ROK.A(110986) != 0;
                this.cfz.ValueEnteringStarted += new System.EventHandler(this.UB);
                this.cfz.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.A);
                this.cfz.Leave += new System.EventHandler(this.TB);
                // 
                // cka
                // 
                this.cka.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(110990);
                resources.ApplyResources(this.cka, QOK.A(220455));
                this.cka.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(110994);
                this.cka.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(110998);
                this.cka.Name = QOK.A(220455);
                this.cka.Click += new System.EventHandler(this.PB);
                // 
                // ckb
                // 
                this.ckb.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(111002);
                resources.ApplyResources(this.ckb, QOK.A(83113));
                this.ckb.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(111006);
                this.ckb.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(111010);
                this.ckb.Name = QOK.A(83113);
                // 
                // cjy
                // 
                this.cjy.BackColor = System.Drawing.Color.White;
                this.cjy.BorderStyle = (System.Windows.Forms.BorderStyle)ROK.A(111014);
                resources.ApplyResources(this.cjy, QOK.A(223743));
                this.cjy.Name = QOK.A(223743);
                this.cjy.KeyDown += new System.Windows.Forms.KeyEventHandler(this.A);
                this.cjy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.C);
                // 
                // cgu
                // 
                this.cgu.BackColor = System.Drawing.Color.Transparent;
                this.cgu.CanReorderTabs = ROK.A(111018) != 0;
                this.cgu.Controls.Add(this.cjf);
                this.cgu.Controls.Add(this.cku);
                this.cgu.Controls.Add(this.cjq);
                this.cgu.Controls.Add(this.ckg);
                this.cgu.Controls.Add(this.cjs);
                resources.ApplyResources(this.cgu, QOK.A(223774));
                this.cgu.FixedTabSize = new System.Drawing.Size(ROK.A(111022), ROK.A(111026));
                this.cgu.Name = QOK.A(223774);
                this.cgu.SelectedTabFont = new System.Drawing.Font(QOK.A(201280), ROK.esw(111030), (System.Drawing.FontStyle)ROK.A(111034));
                this.cgu.SelectedTabIndex = ROK.A(111038);
                this.cgu.Style = (DevComponents.DotNetBar.eTabStripStyle)ROK.A(111042);
                this.cgu.TabLayoutType = (DevComponents.DotNetBar.eTabLayoutType)ROK.A(111046);
                this.cgu.Tabs.Add(this.cgt);
                this.cgu.Tabs.Add(this.cgs);
                this.cgu.Tabs.Add(this.cgr);
                this.cgu.Tabs.Add(this.ckh);
                this.cgu.Tabs.Add(this.ckv);
                // 
                // cjf
                // 
                this.cjf.Controls.Add(this.ckr);
                resources.ApplyResources(this.cjf, QOK.A(223797));
                this.cjf.Name = QOK.A(223797);
                this.cjf.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(111050), ROK.A(111054), ROK.A(111058));
                this.cjf.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(111062), ROK.A(111066), ROK.A(111070));
                this.cjf.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(111074);
                this.cjf.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(111078), ROK.A(111082), ROK.A(111086));
                this.cjf.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(111090);
                this.cjf.Style.GradientAngle = ROK.A(111094);
                this.cjf.TabItem = this.cgt;
                // 
                // ckr
                // 
                this.ckr.CanvasColor = System.Drawing.SystemColors.Control;
                this.ckr.Controls.Add(this.cef);
                resources.ApplyResources(this.ckr, QOK.A(223830));
                this.ckr.Name = QOK.A(223830);
                this.ckr.Style.Alignment = (System.Drawing.StringAlignment)ROK.A(111098);
                this.ckr.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111102);
                this.ckr.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111106);
                this.ckr.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(111110);
                this.ckr.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111114);
                this.ckr.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111118);
                this.ckr.Style.GradientAngle = ROK.A(111122);
                // 
                // cef
                // 
                this.cef.CanvasColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.cef.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(111126);
                this.cef.Controls.Add(this.cig);
                this.cef.Controls.Add(this.cdz);
                this.cef.Controls.Add(this.cgy);
                resources.ApplyResources(this.cef, QOK.A(223847));
                this.cef.Name = QOK.A(223847);
                this.cef.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111130);
                this.cef.Style.BackColorGradientAngle = ROK.A(111134);
                this.cef.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111138);
                this.cef.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111142);
                this.cef.Style.BorderBottomWidth = ROK.A(111146);
                this.cef.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111150);
                this.cef.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111154);
                this.cef.Style.BorderLeftWidth = ROK.A(111158);
                this.cef.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111162);
                this.cef.Style.BorderRightWidth = ROK.A(111166);
                this.cef.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111170);
                this.cef.Style.BorderTopWidth = ROK.A(111174);
                this.cef.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(111178);
                this.cef.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111182);
                // 
                // cig
                // 
                resources.ApplyResources(this.cig, QOK.A(223874));
                this.cig.FullRowSelect = ROK.A(111186) != 0;
                this.cig.HideSelection = ROK.A(111190) != 0;
                this.cig.Name = QOK.A(223874);
                this.cig.ShowLines = ROK.A(111194) != 0;
                this.cig.ShowPlusMinus = ROK.A(111198) != 0;
                this.cig.ShowRootLines = ROK.A(111202) != 0;
                this.cig.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.A);
                this.cig.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.A);
                this.cig.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.A);
                // 
                // cdz
                // 
                this.cdz.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(111206);
                resources.ApplyResources(this.cdz, QOK.A(223899));
                this.cdz.DockSide = (DevComponents.DotNetBar.eDockSide)ROK.A(111210);
                this.cdz.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ced,
            this.cdu,
            this.cdv,
            this.cdw,
            this.cdx,
            this.cdy,
            this.cdt});
                this.cdz.Name = QOK.A(223899);
                this.cdz.Stretch = ROK.A(111246) != 0;
                this.cdz.Style = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(111250);
                this.cdz.TabStop = ROK.A(111254) != 0;
                // 
                // ced
                // 
                this.ced.BeginGroup = ROK.A(111258) != 0;
                this.ced.Name = QOK.A(223930);
                // 
                // cdu
                // 
                this.cdu.BeginGroup = ROK.A(111262) != 0;
                this.cdu.Image = ((System.Drawing.Image)(QMJ.line16));
                this.cdu.ImagePaddingHorizontal = ROK.A(111266);
                this.cdu.Name = QOK.A(223951);
                resources.ApplyResources(this.cdu, QOK.A(223951));
                this.cdu.Click += new System.EventHandler(this.Y);
                // 
                // cdv
                // 
                this.cdv.Image = ((System.Drawing.Image)(QMJ.offset16));
                this.cdv.ImagePaddingHorizontal = ROK.A(111270);
                this.cdv.Name = QOK.A(223976);
                resources.ApplyResources(this.cdv, QOK.A(223976));
                this.cdv.Click += new System.EventHandler(this.Z);
                // 
                // cdw
                // 
                this.cdw.Image = ((System.Drawing.Image)(QMJ.offsetInOut16));
                this.cdw.ImagePaddingHorizontal = ROK.A(111274);
                this.cdw.Name = QOK.A(224005);
                resources.ApplyResources(this.cdw, QOK.A(224005));
                this.cdw.Click += new System.EventHandler(this.AB);
                // 
                // cdx
                // 
                this.cdx.Image = ((System.Drawing.Image)(QMJ.helix16));
                this.cdx.ImagePaddingHorizontal = ROK.A(111278);
                this.cdx.Name = QOK.A(224040);
                resources.ApplyResources(this.cdx, QOK.A(224040));
                this.cdx.Click += new System.EventHandler(this.BB);
                // 
                // cdy
                // 
                this.cdy.Image = ((System.Drawing.Image)(ToolbarImageResources.@remove));
                this.cdy.ImagePaddingHorizontal = ROK.A(111282);
                this.cdy.Name = QOK.A(224067);
                resources.ApplyResources(this.cdy, QOK.A(224067));
                this.cdy.Click += new System.EventHandler(this.X);
                // 
                // cdt
                // 
                this.cdt.Image = ((System.Drawing.Image)(QMJ.clearHatch));
                this.cdt.ImagePaddingHorizontal = ROK.A(111286);
                this.cdt.Name = QOK.A(224096);
                resources.ApplyResources(this.cdt, QOK.A(224096));
                this.cdt.Click += new System.EventHandler(this.CB);
                // 
                // cgy
                // 
                this.cgy.BackColor = System.Drawing.Color.Transparent;
                this.cgy.CanvasColor = System.Drawing.SystemColors.Control;
                this.cgy.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(111290);
                this.cgy.Controls.Add(this.cja);
                this.cgy.Controls.Add(this.cgz);
                this.cgy.Controls.Add(this.cje);
                this.cgy.Controls.Add(this.cha);
                resources.ApplyResources(this.cgy, QOK.A(224125));
                this.cgy.Name = QOK.A(224125);
                this.cgy.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111294);
                this.cgy.Style.BackColorGradientAngle = ROK.A(111298);
                this.cgy.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111302);
                this.cgy.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111306);
                this.cgy.Style.BorderBottomWidth = ROK.A(111310);
                this.cgy.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111314);
                this.cgy.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111318);
                this.cgy.Style.BorderLeftWidth = ROK.A(111322);
                this.cgy.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111326);
                this.cgy.Style.BorderRightWidth = ROK.A(111330);
                this.cgy.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(111334);
                this.cgy.Style.BorderTopWidth = ROK.A(111338);
                this.cgy.Style.CornerDiameter = ROK.A(111342);
                this.cgy.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(111346);
                this.cgy.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(111350);
                this.cgy.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111354);
                this.cgy.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(111358);
                // 
                // cja
                // 
                this.cja.CanvasColor = System.Drawing.SystemColors.Control;
                this.cja.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(111362);
                this.cja.Controls.Add(this.cnm);
                this.cja.Controls.Add(this.cme);
                this.cja.Controls.Add(this.cmf);
                this.cja.Controls.Add(this.chk);
                this.cja.Controls.Add(this.ciz);
                this.cja.Controls.Add(this.chl);
                this.cja.Controls.Add(this.ciy);
                this.cja.Controls.Add(this.cix);
                this.cja.Controls.Add(this.ciw);
                resources.ApplyResources(this.cja, QOK.A(224162));
                this.cja.Name = QOK.A(224162);
                this.cja.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111366);
                this.cja.Style.BackColorGradientAngle = ROK.A(111370);
                this.cja.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111374);
                this.cja.Style.BorderBottomWidth = ROK.A(111378);
                this.cja.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111382);
                this.cja.Style.BorderLeftWidth = ROK.A(111386);
                this.cja.Style.BorderRightWidth = ROK.A(111390);
                this.cja.Style.BorderTopWidth = ROK.A(111394);
                this.cja.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(111398);
                this.cja.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111402);
                // 
                // cnm
                // 
                this.cnm.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cnm, QOK.A(224195));
                this.cnm.Name = QOK.A(224195);
                this.cnm.CheckedChanged += new System.EventHandler(this.U);
                // 
                // cme
                // 
                this.cme.AllowEmptyText = ROK.A(111406) != 0;
                this.cme.AllowEqualToMaximumLimit = ROK.A(111410) != 0;
                this.cme.AllowEqualToMinimumLimit = ROK.A(111414) != 0;
                this.cme.AllowIntegersOnly = ROK.A(111418) != 0;
                this.cme.BackColor = System.Drawing.SystemColors.Window;
                this.cme.ErrorMessageShowingDelay = ROK.A(111422);
                resources.ApplyResources(this.cme, QOK.A(224240));
                this.cme.MaximumAllowed = ROK.esw(111426);
                this.cme.MinimumAllowed = ROK.esw(111430);
                this.cme.Name = QOK.A(224240);
                this.cme.NegativeNotAllowed = ROK.A(111434) != 0;
                this.cme.ShowErrorMessageAtTextChange = ROK.A(111438) != 0;
                this.cme.ShowScientificNotations = ROK.A(111442) != 0;
                this.cme.ShowWatermarkText = ROK.A(111446) != 0;
                this.cme.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cme.TextBoxValue = ROK.esw(111450);
                this.cme.TextFormat = QOK.A(220450);
                this.cme.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cme.UseDefaultTabOrder = ROK.A(111454) != 0;
                this.cme.WatermarkText = "";
                this.cme.ZeroNotAllowed = ROK.A(111458) != 0;
                // 
                // cmf
                // 
                resources.ApplyResources(this.cmf, QOK.A(224281));
                this.cmf.BackColor = System.Drawing.Color.Transparent;
                this.cmf.Name = QOK.A(224281);
                // 
                // chk
                // 
                this.chk.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(111462);
                this.chk.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(111466);
                this.chk.Items.AddRange(new object[] {
            resources.GetString(QOK.A(224332)),
            resources.GetString(QOK.A(224385))});
                resources.ApplyResources(this.chk, QOK.A(224440));
                this.chk.Name = QOK.A(224440);
                this.chk.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // ciz
                // 
                resources.ApplyResources(this.ciz, QOK.A(224481));
                this.ciz.BackColor = System.Drawing.Color.Transparent;
                this.ciz.Name = QOK.A(224481);
                // 
                // chl
                // 
                this.chl.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(111482);
                this.chl.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(111486);
                this.chl.DropDownWidth = ROK.A(111490);
                this.chl.Items.AddRange(new object[] {
            resources.GetString(QOK.A(224496)),
            resources.GetString(QOK.A(224533))});
                resources.ApplyResources(this.chl, QOK.A(224572));
                this.chl.Name = QOK.A(224572);
                this.chl.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // ciy
                // 
                this.ciy.AllowEmptyText = ROK.A(111506) != 0;
                this.ciy.AllowEqualToMaximumLimit = ROK.A(111510) != 0;
                this.ciy.AllowEqualToMinimumLimit = ROK.A(111514) != 0;
                this.ciy.AllowIntegersOnly = ROK.A(111518) != 0;
                this.ciy.BackColor = System.Drawing.SystemColors.Window;
                this.ciy.ErrorMessageShowingDelay = ROK.A(111522);
                resources.ApplyResources(this.ciy, QOK.A(224597));
                this.ciy.MaximumAllowed = ROK.esw(111526);
                this.ciy.MinimumAllowed = ROK.esw(111530);
                this.ciy.Name = QOK.A(224597);
                this.ciy.NegativeNotAllowed = ROK.A(111534) != 0;
                this.ciy.ShowErrorMessageAtTextChange = ROK.A(111538) != 0;
                this.ciy.ShowScientificNotations = ROK.A(111542) != 0;
                this.ciy.ShowWatermarkText = ROK.A(111546) != 0;
                this.ciy.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.ciy.TextBoxValue = ROK.esw(111550);
                this.ciy.TextFormat = QOK.A(220450);
                this.ciy.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.ciy.UseDefaultTabOrder = ROK.A(111554) != 0;
                this.ciy.WatermarkText = "";
                this.ciy.ZeroNotAllowed = ROK.A(111558) != 0;
                // 
                // cix
                // 
                resources.ApplyResources(this.cix, QOK.A(224622));
                this.cix.BackColor = System.Drawing.Color.Transparent;
                this.cix.Name = QOK.A(224622);
                // 
                // ciw
                // 
                resources.ApplyResources(this.ciw, QOK.A(224637));
                this.ciw.BackColor = System.Drawing.Color.Transparent;
                this.ciw.Name = QOK.A(224637);
                // 
                // cgz
                // 
                this.cgz.CanvasColor = System.Drawing.SystemColors.Control;
                this.cgz.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(111562);
                this.cgz.Controls.Add(this.cmk);
                this.cgz.Controls.Add(this.cml);
                this.cgz.Controls.Add(this.cmm);
                this.cgz.Controls.Add(this.cmn);
                this.cgz.Controls.Add(this.cmo);
                this.cgz.Controls.Add(this.cmp);
                this.cgz.Controls.Add(this.cmq);
                this.cgz.Controls.Add(this.cmc);
                this.cgz.Controls.Add(this.cmd);
                this.cgz.Controls.Add(this.chi);
                this.cgz.Controls.Add(this.cdp);
                this.cgz.Controls.Add(this.cdq);
                this.cgz.Controls.Add(this.cdr);
                this.cgz.Controls.Add(this.cio);
                this.cgz.Controls.Add(this.cin);
                this.cgz.Controls.Add(this.cim);
                this.cgz.Controls.Add(this.cil);
                this.cgz.Controls.Add(this.chb);
                this.cgz.Controls.Add(this.cds);
                this.cgz.Controls.Add(this.chd);
                this.cgz.Controls.Add(this.che);
                this.cgz.Controls.Add(this.chf);
                this.cgz.Controls.Add(this.cik);
                this.cgz.Controls.Add(this.cij);
                this.cgz.Controls.Add(this.cii);
                this.cgz.Controls.Add(this.cih);
                resources.ApplyResources(this.cgz, QOK.A(224652));
                this.cgz.Name = QOK.A(224652);
                this.cgz.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111566);
                this.cgz.Style.BackColorGradientAngle = ROK.A(111570);
                this.cgz.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111574);
                this.cgz.Style.BorderBottomWidth = ROK.A(111578);
                this.cgz.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111582);
                this.cgz.Style.BorderLeftWidth = ROK.A(111586);
                this.cgz.Style.BorderRightWidth = ROK.A(111590);
                this.cgz.Style.BorderTopWidth = ROK.A(111594);
                this.cgz.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(111598);
                this.cgz.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(111602);
                // 
                // cmk
                // 
                this.cmk.AllowEmptyText = ROK.A(111606) != 0;
                this.cmk.AllowEqualToMaximumLimit = ROK.A(111610) != 0;
                this.cmk.AllowEqualToMinimumLimit = ROK.A(111614) != 0;
                this.cmk.AllowIntegersOnly = ROK.A(111618) != 0;
                this.cmk.BackColor = System.Drawing.SystemColors.Window;
                this.cmk.ErrorMessageShowingDelay = ROK.A(111622);
                resources.ApplyResources(this.cmk, QOK.A(224681));
                this.cmk.MaximumAllowed = ROK.esw(111626);
                this.cmk.MinimumAllowed = ROK.esw(111630);
                this.cmk.Name = QOK.A(224681);
                this.cmk.NegativeNotAllowed = ROK.A(111634) != 0;
                this.cmk.ShowErrorMessageAtTextChange = ROK.A(111638) != 0;
                this.cmk.ShowScientificNotations = ROK.A(111642) != 0;
                this.cmk.ShowWatermarkText = ROK.A(111646) != 0;
                this.cmk.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmk.TextBoxValue = ROK.esw(111650);
                this.cmk.TextFormat = QOK.A(220450);
                this.cmk.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmk.UseDefaultTabOrder = ROK.A(111654) != 0;
                this.cmk.WatermarkText = "";
                this.cmk.ZeroNotAllowed = ROK.A(111658) != 0;
                // 
                // cml
                // 
                resources.ApplyResources(this.cml, QOK.A(224736));
                this.cml.BackColor = System.Drawing.Color.Transparent;
                this.cml.Name = QOK.A(224736);
                // 
                // cmm
                // 
                this.cmm.AllowEmptyText = ROK.A(111662) != 0;
                this.cmm.AllowEqualToMaximumLimit = ROK.A(111666) != 0;
                this.cmm.AllowEqualToMinimumLimit = ROK.A(111670) != 0;
                this.cmm.AllowIntegersOnly = ROK.A(111674) != 0;
                this.cmm.BackColor = System.Drawing.SystemColors.Window;
                this.cmm.ErrorMessageShowingDelay = ROK.A(111678);
                resources.ApplyResources(this.cmm, QOK.A(224783));
                this.cmm.MaximumAllowed = ROK.esw(111682);
                this.cmm.MinimumAllowed = ROK.esw(111686);
                this.cmm.Name = QOK.A(224783);
                this.cmm.NegativeNotAllowed = ROK.A(111690) != 0;
                this.cmm.ShowErrorMessageAtTextChange = ROK.A(111694) != 0;
                this.cmm.ShowScientificNotations = ROK.A(111698) != 0;
                this.cmm.ShowWatermarkText = ROK.A(111702) != 0;
                this.cmm.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmm.TextBoxValue = ROK.esw(111706);
                this.cmm.TextFormat = QOK.A(220450);
                this.cmm.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmm.UseDefaultTabOrder = ROK.A(111710) != 0;
                this.cmm.WatermarkText = "";
                this.cmm.ZeroNotAllowed = ROK.A(111714) != 0;
                // 
                // cmn
                // 
                resources.ApplyResources(this.cmn, QOK.A(224838));
                this.cmn.BackColor = System.Drawing.Color.Transparent;
                this.cmn.Name = QOK.A(224838);
                // 
                // cmo
                // 
                this.cmo.AllowEmptyText = ROK.A(111718) != 0;
                this.cmo.AllowEqualToMaximumLimit = ROK.A(111722) != 0;
                this.cmo.AllowEqualToMinimumLimit = ROK.A(111726) != 0;
                this.cmo.AllowIntegersOnly = ROK.A(111730) != 0;
                this.cmo.BackColor = System.Drawing.SystemColors.Window;
                this.cmo.ErrorMessageShowingDelay = ROK.A(111734);
                resources.ApplyResources(this.cmo, QOK.A(224885));
                this.cmo.MaximumAllowed = ROK.esw(111738);
                this.cmo.MinimumAllowed = ROK.esw(111742);
                this.cmo.Name = QOK.A(224885);
                this.cmo.NegativeNotAllowed = ROK.A(111746) != 0;
                this.cmo.ShowErrorMessageAtTextChange = ROK.A(111750) != 0;
                this.cmo.ShowScientificNotations = ROK.A(111754) != 0;
                this.cmo.ShowWatermarkText = ROK.A(111758) != 0;
                this.cmo.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmo.TextBoxValue = ROK.esw(111762);
                this.cmo.TextFormat = QOK.A(220450);
                this.cmo.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmo.UseDefaultTabOrder = ROK.A(111766) != 0;
                this.cmo.WatermarkText = "";
                this.cmo.ZeroNotAllowed = ROK.A(111770) != 0;
                // 
                // cmp
                // 
                resources.ApplyResources(this.cmp, QOK.A(224942));
                this.cmp.BackColor = System.Drawing.Color.Transparent;
                this.cmp.Name = QOK.A(224942);
                // 
                // cmq
                // 
                this.cmq.BackColor = System.Drawing.Color.Transparent;
                this.cmq.Checked = ROK.A(111774) != 0;
                this.cmq.CheckState = (System.Windows.Forms.CheckState)ROK.A(111778);
                this.cmq.CheckValue = QOK.A(82824);
                resources.ApplyResources(this.cmq, QOK.A(224991));
                this.cmq.Name = QOK.A(224991);
                this.cmq.CheckedChanged += new System.EventHandler(this.CC);
                // 
                // cmc
                // 
                this.cmc.AllowEmptyText = ROK.A(111782) != 0;
                this.cmc.AllowEqualToMaximumLimit = ROK.A(111786) != 0;
                this.cmc.AllowEqualToMinimumLimit = ROK.A(111790) != 0;
                this.cmc.AllowIntegersOnly = ROK.A(111794) != 0;
                this.cmc.BackColor = System.Drawing.SystemColors.Window;
                this.cmc.ErrorMessageShowingDelay = ROK.A(111798);
                resources.ApplyResources(this.cmc, QOK.A(225036));
                this.cmc.MaximumAllowed = ROK.esw(111802);
                this.cmc.MinimumAllowed = ROK.esw(111806);
                this.cmc.Name = QOK.A(225036);
                this.cmc.NegativeNotAllowed = ROK.A(111810) != 0;
                this.cmc.ShowErrorMessageAtTextChange = ROK.A(111814) != 0;
                this.cmc.ShowScientificNotations = ROK.A(111818) != 0;
                this.cmc.ShowWatermarkText = ROK.A(111822) != 0;
                this.cmc.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmc.TextBoxValue = ROK.esw(111826);
                this.cmc.TextFormat = QOK.A(82983);
                this.cmc.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmc.UseDefaultTabOrder = ROK.A(111830) != 0;
                this.cmc.WatermarkText = "";
                this.cmc.ZeroNotAllowed = ROK.A(111834) != 0;
                // 
                // cmd
                // 
                resources.ApplyResources(this.cmd, QOK.A(225073));
                this.cmd.BackColor = System.Drawing.Color.Transparent;
                this.cmd.Name = QOK.A(225073);
                // 
                // chi
                // 
                this.chi.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.chi, QOK.A(225120));
                this.chi.Name = QOK.A(225120);
                this.chi.CheckedChanged += new System.EventHandler(this.U);
                // 
                // cdp
                // 
                this.cdp.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(111838);
                this.cdp.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(111842);
                this.cdp.Items.AddRange(new object[] {
            resources.GetString(QOK.A(225147)),
            resources.GetString(QOK.A(225194))});
                resources.ApplyResources(this.cdp, QOK.A(225243));
                this.cdp.Name = QOK.A(225243);
                this.cdp.WatermarkColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.cdp.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cdq
                // 
                this.cdq.AllowEmptyText = ROK.A(111858) != 0;
                this.cdq.AllowEqualToMaximumLimit = ROK.A(111862) != 0;
                this.cdq.AllowEqualToMinimumLimit = ROK.A(111866) != 0;
                this.cdq.AllowIntegersOnly = ROK.A(111870) != 0;
                this.cdq.BackColor = System.Drawing.SystemColors.Window;
                this.cdq.ErrorMessageShowingDelay = ROK.A(111874);
                resources.ApplyResources(this.cdq, QOK.A(225278));
                this.cdq.MaximumAllowed = ROK.esw(111878);
                this.cdq.MinimumAllowed = ROK.esw(111882);
                this.cdq.Name = QOK.A(225278);
                this.cdq.NegativeNotAllowed = ROK.A(111886) != 0;
                this.cdq.ShowErrorMessageAtTextChange = ROK.A(111890) != 0;
                this.cdq.ShowScientificNotations = ROK.A(111894) != 0;
                this.cdq.ShowWatermarkText = ROK.A(111898) != 0;
                this.cdq.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cdq.TextBoxValue = ROK.esw(111902);
                this.cdq.TextFormat = QOK.A(220450);
                this.cdq.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cdq.UseDefaultTabOrder = ROK.A(111906) != 0;
                this.cdq.WatermarkText = "";
                this.cdq.ZeroNotAllowed = ROK.A(111910) != 0;
                this.cdq.TextChanged += new System.EventHandler(this.VB);
                // 
                // cdr
                // 
                this.cdr.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(111914);
                this.cdr.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(111918);
                this.cdr.Items.AddRange(new object[] {
            resources.GetString(QOK.A(225311)),
            resources.GetString(QOK.A(225362))});
                resources.ApplyResources(this.cdr, QOK.A(225415));
                this.cdr.Name = QOK.A(225415);
                this.cdr.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cio
                // 
                resources.ApplyResources(this.cio, QOK.A(225454));
                this.cio.BackColor = System.Drawing.Color.Transparent;
                this.cio.Name = QOK.A(225454);
                // 
                // cin
                // 
                resources.ApplyResources(this.cin, QOK.A(225469));
                this.cin.BackColor = System.Drawing.Color.Transparent;
                this.cin.Name = QOK.A(225469);
                // 
                // cim
                // 
                resources.ApplyResources(this.cim, QOK.A(225484));
                this.cim.BackColor = System.Drawing.Color.Transparent;
                this.cim.ForeColor = System.Drawing.SystemColors.ControlText;
                this.cim.Name = QOK.A(225484);
                // 
                // cil
                // 
                resources.ApplyResources(this.cil, QOK.A(225499));
                this.cil.BackColor = System.Drawing.Color.Transparent;
                this.cil.Name = QOK.A(225499);
                // 
                // chb
                // 
                this.chb.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(111934);
                this.chb.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(111938);
                this.chb.FormattingEnabled = ROK.A(111942) != 0;
                resources.ApplyResources(this.chb, QOK.A(225514));
                this.chb.Name = QOK.A(225514);
                this.chb.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cds
                // 
                this.cds.AllowEmptyText = ROK.A(111946) != 0;
                this.cds.AllowEqualToMaximumLimit = ROK.A(111950) != 0;
                this.cds.AllowEqualToMinimumLimit = ROK.A(111954) != 0;
                this.cds.AllowIntegersOnly = ROK.A(111958) != 0;
                this.cds.BackColor = System.Drawing.SystemColors.Window;
                this.cds.ErrorMessageShowingDelay = ROK.A(111962);
                resources.ApplyResources(this.cds, QOK.A(225563));
                this.cds.MaximumAllowed = ROK.esw(111966);
                this.cds.MinimumAllowed = ROK.esw(111970);
                this.cds.Name = QOK.A(225563);
                this.cds.NegativeNotAllowed = ROK.A(111974) != 0;
                this.cds.ShowErrorMessageAtTextChange = ROK.A(111978) != 0;
                this.cds.ShowScientificNotations = ROK.A(111982) != 0;
                this.cds.ShowWatermarkText = ROK.A(111986) != 0;
                this.cds.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cds.TextBoxValue = ROK.esw(111990);
                this.cds.TextFormat = QOK.A(220450);
                this.cds.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cds.UseDefaultTabOrder = ROK.A(111994) != 0;
                this.cds.WatermarkText = "";
                this.cds.ZeroNotAllowed = ROK.A(111998) != 0;
                // 
                // chd
                // 
                this.chd.AllowEmptyText = ROK.A(112002) != 0;
                this.chd.AllowEqualToMaximumLimit = ROK.A(112006) != 0;
                this.chd.AllowEqualToMinimumLimit = ROK.A(112010) != 0;
                this.chd.AllowIntegersOnly = ROK.A(112014) != 0;
                this.chd.BackColor = System.Drawing.SystemColors.Window;
                this.chd.ErrorMessageShowingDelay = ROK.A(112018);
                resources.ApplyResources(this.chd, QOK.A(225588));
                this.chd.MaximumAllowed = ROK.esw(112022);
                this.chd.MinimumAllowed = ROK.esw(112026);
                this.chd.Name = QOK.A(225588);
                this.chd.NegativeNotAllowed = ROK.A(112030) != 0;
                this.chd.ShowErrorMessageAtTextChange = ROK.A(112034) != 0;
                this.chd.ShowScientificNotations = ROK.A(112038) != 0;
                this.chd.ShowWatermarkText = ROK.A(112042) != 0;
                this.chd.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chd.TextBoxValue = ROK.esw(112046);
                this.chd.TextFormat = QOK.A(82983);
                this.chd.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chd.UseDefaultTabOrder = ROK.A(112050) != 0;
                this.chd.WatermarkText = "";
                this.chd.ZeroNotAllowed = ROK.A(112054) != 0;
                // 
                // che
                // 
                this.che.AllowEmptyText = ROK.A(112058) != 0;
                this.che.AllowEqualToMaximumLimit = ROK.A(112062) != 0;
                this.che.AllowEqualToMinimumLimit = ROK.A(112066) != 0;
                this.che.AllowIntegersOnly = ROK.A(112070) != 0;
                this.che.BackColor = System.Drawing.SystemColors.Window;
                this.che.ErrorMessageShowingDelay = ROK.A(112074);
                resources.ApplyResources(this.che, QOK.A(225605));
                this.che.MaximumAllowed = ROK.esw(112078);
                this.che.MinimumAllowed = ROK.esw(112082);
                this.che.Name = QOK.A(225605);
                this.che.NegativeNotAllowed = ROK.A(112086) != 0;
                this.che.ShowErrorMessageAtTextChange = ROK.A(112090) != 0;
                this.che.ShowScientificNotations = ROK.A(112094) != 0;
                this.che.ShowWatermarkText = ROK.A(112098) != 0;
                this.che.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.che.TextBoxValue = ROK.esw(112102);
                this.che.TextFormat = QOK.A(82983);
                this.che.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.che.UseDefaultTabOrder = ROK.A(112106) != 0;
                this.che.WatermarkText = "";
                this.che.ZeroNotAllowed = ROK.A(112110) != 0;
                // 
                // chf
                // 
                this.chf.AllowEmptyText = ROK.A(112114) != 0;
                this.chf.AllowEqualToMaximumLimit = ROK.A(112118) != 0;
                this.chf.AllowEqualToMinimumLimit = ROK.A(112122) != 0;
                this.chf.AllowIntegersOnly = ROK.A(112126) != 0;
                this.chf.BackColor = System.Drawing.SystemColors.Window;
                this.chf.ErrorMessageShowingDelay = ROK.A(112130);
                resources.ApplyResources(this.chf, QOK.A(225622));
                this.chf.MaximumAllowed = ROK.esw(112134);
                this.chf.MinimumAllowed = ROK.esw(112138);
                this.chf.Name = QOK.A(225622);
                this.chf.NegativeNotAllowed = ROK.A(112142) != 0;
                this.chf.ShowErrorMessageAtTextChange = ROK.A(112146) != 0;
                this.chf.ShowScientificNotations = ROK.A(112150) != 0;
                this.chf.ShowWatermarkText = ROK.A(112154) != 0;
                this.chf.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chf.TextBoxValue = ROK.esw(112158);
                this.chf.TextFormat = QOK.A(82983);
                this.chf.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chf.UseDefaultTabOrder = ROK.A(112162) != 0;
                this.chf.WatermarkText = "";
                this.chf.ZeroNotAllowed = ROK.A(112166) != 0;
                // 
                // cik
                // 
                resources.ApplyResources(this.cik, QOK.A(225647));
                this.cik.BackColor = System.Drawing.Color.Transparent;
                this.cik.Name = QOK.A(225647);
                // 
                // cij
                // 
                resources.ApplyResources(this.cij, QOK.A(225662));
                this.cij.BackColor = System.Drawing.Color.Transparent;
                this.cij.Name = QOK.A(225662);
                // 
                // cii
                // 
                resources.ApplyResources(this.cii, QOK.A(225677));
                this.cii.BackColor = System.Drawing.Color.Transparent;
                this.cii.Name = QOK.A(225677);
                // 
                // cih
                // 
                resources.ApplyResources(this.cih, QOK.A(225692));
                this.cih.BackColor = System.Drawing.Color.Transparent;
                this.cih.Name = QOK.A(225692);
                // 
                // cje
                // 
                this.cje.CanvasColor = System.Drawing.SystemColors.Control;
                this.cje.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(112170);
                this.cje.Controls.Add(this.chj);
                this.cje.Controls.Add(this.cmg);
                this.cje.Controls.Add(this.chn);
                this.cje.Controls.Add(this.cjd);
                this.cje.Controls.Add(this.cmh);
                this.cje.Controls.Add(this.cjc);
                this.cje.Controls.Add(this.cjb);
                this.cje.Controls.Add(this.chp);
                resources.ApplyResources(this.cje, QOK.A(225707));
                this.cje.Name = QOK.A(225707);
                this.cje.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112174);
                this.cje.Style.BackColorGradientAngle = ROK.A(112178);
                this.cje.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112182);
                this.cje.Style.BorderBottomWidth = ROK.A(112186);
                this.cje.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112190);
                this.cje.Style.BorderLeftWidth = ROK.A(112194);
                this.cje.Style.BorderRightWidth = ROK.A(112198);
                this.cje.Style.BorderTopWidth = ROK.A(112202);
                this.cje.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(112206);
                this.cje.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112210);
                // 
                // chj
                // 
                this.chj.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(112214);
                this.chj.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(112218);
                this.chj.Items.AddRange(new object[] {
            resources.GetString(QOK.A(225738)),
            resources.GetString(QOK.A(225789))});
                resources.ApplyResources(this.chj, QOK.A(225842));
                this.chj.Name = QOK.A(225842);
                this.chj.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cmg
                // 
                resources.ApplyResources(this.cmg, QOK.A(225881));
                this.cmg.BackColor = System.Drawing.Color.Transparent;
                this.cmg.Name = QOK.A(225881);
                // 
                // chn
                // 
                this.chn.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(112234);
                this.chn.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(112238);
                this.chn.DropDownWidth = ROK.A(112242);
                this.chn.Items.AddRange(new object[] {
            resources.GetString(QOK.A(225930)),
            resources.GetString(QOK.A(225977))});
                resources.ApplyResources(this.chn, QOK.A(226026));
                this.chn.Name = QOK.A(226026);
                this.chn.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cjd
                // 
                resources.ApplyResources(this.cjd, QOK.A(226061));
                this.cjd.BackColor = System.Drawing.Color.Transparent;
                this.cjd.Name = QOK.A(226061);
                // 
                // cmh
                // 
                this.cmh.AllowEmptyText = ROK.A(112258) != 0;
                this.cmh.AllowEqualToMaximumLimit = ROK.A(112262) != 0;
                this.cmh.AllowEqualToMinimumLimit = ROK.A(112266) != 0;
                this.cmh.AllowIntegersOnly = ROK.A(112270) != 0;
                this.cmh.BackColor = System.Drawing.SystemColors.Window;
                this.cmh.ErrorMessageShowingDelay = ROK.A(112274);
                resources.ApplyResources(this.cmh, QOK.A(226076));
                this.cmh.MaximumAllowed = ROK.esw(112278);
                this.cmh.MinimumAllowed = ROK.esw(112282);
                this.cmh.Name = QOK.A(226076);
                this.cmh.NegativeNotAllowed = ROK.A(112286) != 0;
                this.cmh.ShowErrorMessageAtTextChange = ROK.A(112290) != 0;
                this.cmh.ShowScientificNotations = ROK.A(112294) != 0;
                this.cmh.ShowWatermarkText = ROK.A(112298) != 0;
                this.cmh.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmh.TextBoxValue = ROK.esw(112302);
                this.cmh.TextFormat = QOK.A(220450);
                this.cmh.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmh.UseDefaultTabOrder = ROK.A(112306) != 0;
                this.cmh.WatermarkText = "";
                this.cmh.ZeroNotAllowed = ROK.A(112310) != 0;
                // 
                // cjc
                // 
                resources.ApplyResources(this.cjc, QOK.A(226115));
                this.cjc.BackColor = System.Drawing.Color.Transparent;
                this.cjc.Name = QOK.A(226115);
                // 
                // cjb
                // 
                resources.ApplyResources(this.cjb, QOK.A(226130));
                this.cjb.BackColor = System.Drawing.Color.Transparent;
                this.cjb.Name = QOK.A(226130);
                // 
                // chp
                // 
                this.chp.AllowEmptyText = ROK.A(112314) != 0;
                this.chp.AllowEqualToMaximumLimit = ROK.A(112318) != 0;
                this.chp.AllowEqualToMinimumLimit = ROK.A(112322) != 0;
                this.chp.AllowIntegersOnly = ROK.A(112326) != 0;
                this.chp.BackColor = System.Drawing.SystemColors.Window;
                this.chp.ErrorMessageShowingDelay = ROK.A(112330);
                resources.ApplyResources(this.chp, QOK.A(226145));
                this.chp.MaximumAllowed = ROK.esw(112334);
                this.chp.MinimumAllowed = ROK.esw(112338);
                this.chp.Name = QOK.A(226145);
                this.chp.NegativeNotAllowed = ROK.A(112342) != 0;
                this.chp.ShowErrorMessageAtTextChange = ROK.A(112346) != 0;
                this.chp.ShowScientificNotations = ROK.A(112350) != 0;
                this.chp.ShowWatermarkText = ROK.A(112354) != 0;
                this.chp.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chp.TextBoxValue = ROK.esw(112358);
                this.chp.TextFormat = QOK.A(220450);
                this.chp.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chp.UseDefaultTabOrder = ROK.A(112362) != 0;
                this.chp.WatermarkText = "";
                this.chp.ZeroNotAllowed = ROK.A(112366) != 0;
                // 
                // cha
                // 
                this.cha.CanvasColor = System.Drawing.SystemColors.Control;
                this.cha.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(112370);
                this.cha.Controls.Add(this.cma);
                this.cha.Controls.Add(this.cmb);
                this.cha.Controls.Add(this.civ);
                this.cha.Controls.Add(this.cho);
                this.cha.Controls.Add(this.ciu);
                this.cha.Controls.Add(this.chg);
                this.cha.Controls.Add(this.chm);
                this.cha.Controls.Add(this.cit);
                this.cha.Controls.Add(this.chc);
                this.cha.Controls.Add(this.ciq);
                this.cha.Controls.Add(this.cip);
                this.cha.Controls.Add(this.chh);
                this.cha.Controls.Add(this.cis);
                this.cha.Controls.Add(this.cir);
                resources.ApplyResources(this.cha, QOK.A(226168));
                this.cha.Name = QOK.A(226168);
                this.cha.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112374);
                this.cha.Style.BackColorGradientAngle = ROK.A(112378);
                this.cha.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112382);
                this.cha.Style.BorderBottomWidth = ROK.A(112386);
                this.cha.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112390);
                this.cha.Style.BorderLeftWidth = ROK.A(112394);
                this.cha.Style.BorderRightWidth = ROK.A(112398);
                this.cha.Style.BorderTopWidth = ROK.A(112402);
                this.cha.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(112406);
                this.cha.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112410);
                // 
                // cma
                // 
                resources.ApplyResources(this.cma, QOK.A(226211));
                this.cma.BackColor = System.Drawing.Color.Transparent;
                this.cma.Name = QOK.A(226211);
                // 
                // cmb
                // 
                this.cmb.AllowEmptyText = ROK.A(112414) != 0;
                this.cmb.AllowEqualToMaximumLimit = ROK.A(112418) != 0;
                this.cmb.AllowEqualToMinimumLimit = ROK.A(112422) != 0;
                this.cmb.AllowIntegersOnly = ROK.A(112426) != 0;
                this.cmb.BackColor = System.Drawing.SystemColors.Window;
                this.cmb.ErrorMessageShowingDelay = ROK.A(112430);
                resources.ApplyResources(this.cmb, QOK.A(226272));
                this.cmb.MaximumAllowed = ROK.esw(112434);
                this.cmb.MinimumAllowed = ROK.esw(112438);
                this.cmb.Name = QOK.A(226272);
                this.cmb.NegativeNotAllowed = ROK.A(112442) != 0;
                this.cmb.ShowErrorMessageAtTextChange = ROK.A(112446) != 0;
                this.cmb.ShowScientificNotations = ROK.A(112450) != 0;
                this.cmb.ShowWatermarkText = ROK.A(112454) != 0;
                this.cmb.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmb.TextBoxValue = ROK.esw(112458);
                this.cmb.TextFormat = QOK.A(220450);
                this.cmb.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmb.UseDefaultTabOrder = ROK.A(112462) != 0;
                this.cmb.WatermarkText = "";
                this.cmb.ZeroNotAllowed = ROK.A(112466) != 0;
                // 
                // civ
                // 
                resources.ApplyResources(this.civ, QOK.A(226323));
                this.civ.BackColor = System.Drawing.Color.Transparent;
                this.civ.Name = QOK.A(226323);
                // 
                // cho
                // 
                this.cho.AllowEmptyText = ROK.A(112470) != 0;
                this.cho.AllowEqualToMaximumLimit = ROK.A(112474) != 0;
                this.cho.AllowEqualToMinimumLimit = ROK.A(112478) != 0;
                this.cho.AllowIntegersOnly = ROK.A(112482) != 0;
                this.cho.BackColor = System.Drawing.SystemColors.Window;
                this.cho.ErrorMessageShowingDelay = ROK.A(112486);
                resources.ApplyResources(this.cho, QOK.A(226338));
                this.cho.MaximumAllowed = ROK.esw(112490);
                this.cho.MinimumAllowed = ROK.esw(112494);
                this.cho.Name = QOK.A(226338);
                this.cho.NegativeNotAllowed = ROK.A(112498) != 0;
                this.cho.ShowErrorMessageAtTextChange = ROK.A(112502) != 0;
                this.cho.ShowScientificNotations = ROK.A(112506) != 0;
                this.cho.ShowWatermarkText = ROK.A(112510) != 0;
                this.cho.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cho.TextBoxValue = ROK.esw(112514);
                this.cho.TextFormat = QOK.A(220450);
                this.cho.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cho.UseDefaultTabOrder = ROK.A(112518) != 0;
                this.cho.WatermarkText = "";
                this.cho.ZeroNotAllowed = ROK.A(112522) != 0;
                // 
                // ciu
                // 
                resources.ApplyResources(this.ciu, QOK.A(226365));
                this.ciu.BackColor = System.Drawing.Color.Transparent;
                this.ciu.Name = QOK.A(226365);
                // 
                // chg
                // 
                this.chg.AllowEmptyText = ROK.A(112526) != 0;
                this.chg.AllowEqualToMaximumLimit = ROK.A(112530) != 0;
                this.chg.AllowEqualToMinimumLimit = ROK.A(112534) != 0;
                this.chg.AllowIntegersOnly = ROK.A(112538) != 0;
                this.chg.BackColor = System.Drawing.SystemColors.Window;
                this.chg.ErrorMessageShowingDelay = ROK.A(112542);
                resources.ApplyResources(this.chg, QOK.A(226380));
                this.chg.MaximumAllowed = ROK.esw(112546);
                this.chg.MinimumAllowed = ROK.esw(112550);
                this.chg.Name = QOK.A(226380);
                this.chg.NegativeNotAllowed = ROK.A(112554) != 0;
                this.chg.ShowErrorMessageAtTextChange = ROK.A(112558) != 0;
                this.chg.ShowScientificNotations = ROK.A(112562) != 0;
                this.chg.ShowWatermarkText = ROK.A(112566) != 0;
                this.chg.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chg.TextBoxValue = ROK.esw(112570);
                this.chg.TextFormat = QOK.A(220450);
                this.chg.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chg.UseDefaultTabOrder = ROK.A(112574) != 0;
                this.chg.WatermarkText = "";
                this.chg.ZeroNotAllowed = ROK.A(112578) != 0;
                // 
                // chm
                // 
                this.chm.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(112582);
                this.chm.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(112586);
                this.chm.Items.AddRange(new object[] {
            resources.GetString(QOK.A(226409)),
            resources.GetString(QOK.A(226472))});
                resources.ApplyResources(this.chm, QOK.A(226537));
                this.chm.Name = QOK.A(226537);
                this.chm.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // cit
                // 
                resources.ApplyResources(this.cit, QOK.A(226588));
                this.cit.BackColor = System.Drawing.Color.Transparent;
                this.cit.Name = QOK.A(226588);
                // 
                // chc
                // 
                this.chc.AllowEmptyText = ROK.A(112602) != 0;
                this.chc.AllowEqualToMaximumLimit = ROK.A(112606) != 0;
                this.chc.AllowEqualToMinimumLimit = ROK.A(112610) != 0;
                this.chc.AllowIntegersOnly = ROK.A(112614) != 0;
                this.chc.BackColor = System.Drawing.SystemColors.Window;
                this.chc.ErrorMessageShowingDelay = ROK.A(112618);
                resources.ApplyResources(this.chc, QOK.A(226603));
                this.chc.MaximumAllowed = ROK.esw(112622);
                this.chc.MinimumAllowed = ROK.esw(112626);
                this.chc.Name = QOK.A(226603);
                this.chc.NegativeNotAllowed = ROK.A(112630) != 0;
                this.chc.ShowErrorMessageAtTextChange = ROK.A(112634) != 0;
                this.chc.ShowScientificNotations = ROK.A(112638) != 0;
                this.chc.ShowWatermarkText = ROK.A(112642) != 0;
                this.chc.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chc.TextBoxValue = ROK.esw(112646);
                this.chc.TextFormat = QOK.A(157738);
                this.chc.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chc.UseDefaultTabOrder = ROK.A(112650) != 0;
                this.chc.WatermarkText = "";
                this.chc.ZeroNotAllowed = ROK.A(112654) != 0;
                // 
                // ciq
                // 
                resources.ApplyResources(this.ciq, QOK.A(226636));
                this.ciq.BackColor = System.Drawing.Color.Transparent;
                this.ciq.Name = QOK.A(226636);
                // 
                // cip
                // 
                resources.ApplyResources(this.cip, QOK.A(226651));
                this.cip.BackColor = System.Drawing.Color.Transparent;
                this.cip.Name = QOK.A(226651);
                // 
                // chh
                // 
                this.chh.AllowEmptyText = ROK.A(112658) != 0;
                this.chh.AllowEqualToMaximumLimit = ROK.A(112662) != 0;
                this.chh.AllowEqualToMinimumLimit = ROK.A(112666) != 0;
                this.chh.AllowIntegersOnly = ROK.A(112670) != 0;
                this.chh.BackColor = System.Drawing.SystemColors.Window;
                this.chh.ErrorMessageShowingDelay = ROK.A(112674);
                resources.ApplyResources(this.chh, QOK.A(226666));
                this.chh.MaximumAllowed = ROK.esw(112678);
                this.chh.MinimumAllowed = ROK.esw(112682);
                this.chh.Name = QOK.A(226666);
                this.chh.NegativeNotAllowed = ROK.A(112686) != 0;
                this.chh.ShowErrorMessageAtTextChange = ROK.A(112690) != 0;
                this.chh.ShowScientificNotations = ROK.A(112694) != 0;
                this.chh.ShowWatermarkText = ROK.A(112698) != 0;
                this.chh.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.chh.TextBoxValue = ROK.esw(112702);
                this.chh.TextFormat = QOK.A(157738);
                this.chh.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.chh.UseDefaultTabOrder = ROK.A(112706) != 0;
                this.chh.WatermarkText = "";
                this.chh.ZeroNotAllowed = ROK.A(112710) != 0;
                // 
                // cis
                // 
                resources.ApplyResources(this.cis, QOK.A(226697));
                this.cis.Name = QOK.A(226697);
                // 
                // cir
                // 
                this.cir.AllowEmptyText = ROK.A(112714) != 0;
                this.cir.AllowEqualToMaximumLimit = ROK.A(112718) != 0;
                this.cir.AllowEqualToMinimumLimit = ROK.A(112722) != 0;
                this.cir.AllowIntegersOnly = ROK.A(112726) != 0;
                this.cir.BackColor = System.Drawing.SystemColors.Window;
                this.cir.BorderStyle = (System.Windows.Forms.BorderStyle)ROK.A(112730);
                this.cir.ErrorMessageShowingDelay = ROK.A(112734);
                resources.ApplyResources(this.cir, QOK.A(226712));
                this.cir.MaximumAllowed = ROK.esw(112738);
                this.cir.MinimumAllowed = ROK.esw(112742);
                this.cir.Name = QOK.A(226712);
                this.cir.NegativeNotAllowed = ROK.A(112746) != 0;
                this.cir.ShowErrorMessageAtTextChange = ROK.A(112750) != 0;
                this.cir.ShowScientificNotations = ROK.A(112754) != 0;
                this.cir.ShowWatermarkText = ROK.A(112758) != 0;
                this.cir.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cir.TextBoxValue = ROK.esw(112762);
                this.cir.TextFormat = QOK.A(220450);
                this.cir.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cir.UseDefaultTabOrder = ROK.A(112766) != 0;
                this.cir.WatermarkText = "";
                this.cir.ZeroNotAllowed = ROK.A(112770) != 0;
                // 
                // cgt
                // 
                this.cgt.AttachedControl = this.cjf;
                this.cgt.BackColor = System.Drawing.Color.Transparent;
                this.cgt.Name = QOK.A(226743);
                resources.ApplyResources(this.cgt, QOK.A(226743));
                // 
                // cku
                // 
                this.cku.Controls.Add(this.ckw);
                resources.ApplyResources(this.cku, QOK.A(226760));
                this.cku.Name = QOK.A(226760);
                this.cku.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(112774), ROK.A(112778), ROK.A(112782));
                this.cku.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(112786), ROK.A(112790), ROK.A(112794));
                this.cku.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(112798);
                this.cku.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(112802), ROK.A(112806), ROK.A(112810));
                this.cku.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(112814);
                this.cku.Style.GradientAngle = ROK.A(112818);
                this.cku.TabItem = this.ckv;
                // 
                // ckw
                // 
                this.ckw.CanvasColor = System.Drawing.SystemColors.Control;
                this.ckw.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(112822);
                this.ckw.Controls.Add(this.ckx);
                resources.ApplyResources(this.ckw, QOK.A(226793));
                this.ckw.Name = QOK.A(226793);
                this.ckw.Style.Alignment = (System.Drawing.StringAlignment)ROK.A(112826);
                this.ckw.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112830);
                this.ckw.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112834);
                this.ckw.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(112838);
                this.ckw.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112842);
                this.ckw.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112846);
                this.ckw.Style.GradientAngle = ROK.A(112850);
                // 
                // ckx
                // 
                this.ckx.BackColor = System.Drawing.Color.Transparent;
                this.ckx.CanvasColor = System.Drawing.SystemColors.Control;
                this.ckx.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(112854);
                this.ckx.Controls.Add(this.cnk);
                this.ckx.Controls.Add(this.cnl);
                this.ckx.Controls.Add(this.cky);
                this.ckx.Controls.Add(this.ckz);
                this.ckx.Controls.Add(this.cla);
                this.ckx.Controls.Add(this.clb);
                this.ckx.Controls.Add(this.clc);
                this.ckx.Controls.Add(this.cld);
                this.ckx.Controls.Add(this.cle);
                this.ckx.Controls.Add(this.clf);
                this.ckx.Controls.Add(this.clg);
                this.ckx.Controls.Add(this.clh);
                this.ckx.Controls.Add(this.cli);
                this.ckx.Controls.Add(this.cll);
                resources.ApplyResources(this.ckx, QOK.A(226816));
                this.ckx.Name = QOK.A(226816);
                this.ckx.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112858);
                this.ckx.Style.BackColorGradientAngle = ROK.A(112862);
                this.ckx.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112866);
                this.ckx.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(112870);
                this.ckx.Style.BorderBottomWidth = ROK.A(112874);
                this.ckx.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112878);
                this.ckx.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(112882);
                this.ckx.Style.BorderLeftWidth = ROK.A(112886);
                this.ckx.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(112890);
                this.ckx.Style.BorderRightWidth = ROK.A(112894);
                this.ckx.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(112898);
                this.ckx.Style.BorderTopWidth = ROK.A(112902);
                this.ckx.Style.CornerDiameter = ROK.A(112906);
                this.ckx.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(112910);
                this.ckx.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(112914);
                this.ckx.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(112918);
                this.ckx.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(112922);
                // 
                // cnk
                // 
                resources.ApplyResources(this.cnk, QOK.A(226865));
                this.cnk.Name = QOK.A(226865);
                this.cnk.CheckedChanged += new System.EventHandler(this.DC);
                // 
                // cnl
                // 
                resources.ApplyResources(this.cnl, QOK.A(226902));
                this.cnl.BackColor = System.Drawing.Color.Transparent;
                this.cnl.Name = QOK.A(226902);
                // 
                // cky
                // 
                this.cky.AllowEmptyText = ROK.A(112926) != 0;
                this.cky.AllowEqualToMaximumLimit = ROK.A(112930) != 0;
                this.cky.AllowEqualToMinimumLimit = ROK.A(112934) != 0;
                this.cky.AllowIntegersOnly = ROK.A(112938) != 0;
                this.cky.BackColor = System.Drawing.SystemColors.Window;
                this.cky.ErrorMessageShowingDelay = ROK.A(112942);
                resources.ApplyResources(this.cky, QOK.A(226927));
                this.cky.MaximumAllowed = ROK.esw(112946);
                this.cky.MinimumAllowed = ROK.esw(112950);
                this.cky.Name = QOK.A(226927);
                this.cky.NegativeNotAllowed = ROK.A(112954) != 0;
                this.cky.ShowErrorMessageAtTextChange = ROK.A(112958) != 0;
                this.cky.ShowScientificNotations = ROK.A(112962) != 0;
                this.cky.ShowWatermarkText = ROK.A(112966) != 0;
                this.cky.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cky.TextBoxValue = ROK.esw(112970);
                this.cky.TextFormat = QOK.A(83010);
                this.cky.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cky.UseDefaultTabOrder = ROK.A(112974) != 0;
                this.cky.WatermarkText = "";
                this.cky.ZeroNotAllowed = ROK.A(112978) != 0;
                // 
                // ckz
                // 
                resources.ApplyResources(this.ckz, QOK.A(83015));
                this.ckz.BackColor = System.Drawing.Color.Transparent;
                this.ckz.Name = QOK.A(83015);
                // 
                // cla
                // 
                resources.ApplyResources(this.cla, QOK.A(226968));
                this.cla.Name = QOK.A(226968);
                // 
                // clb
                // 
                this.clb.AllowEmptyText = ROK.A(112982) != 0;
                this.clb.AllowEqualToMaximumLimit = ROK.A(112986) != 0;
                this.clb.AllowEqualToMinimumLimit = ROK.A(112990) != 0;
                this.clb.AllowIntegersOnly = ROK.A(112994) != 0;
                this.clb.BackColor = System.Drawing.SystemColors.Window;
                this.clb.ErrorMessageShowingDelay = ROK.A(112998);
                resources.ApplyResources(this.clb, QOK.A(227003));
                this.clb.MaximumAllowed = ROK.esw(113002);
                this.clb.MinimumAllowed = ROK.esw(113006);
                this.clb.Name = QOK.A(227003);
                this.clb.NegativeNotAllowed = ROK.A(113010) != 0;
                this.clb.ShowErrorMessageAtTextChange = ROK.A(113014) != 0;
                this.clb.ShowScientificNotations = ROK.A(113018) != 0;
                this.clb.ShowWatermarkText = ROK.A(113022) != 0;
                this.clb.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.clb.TextBoxValue = ROK.esw(113026);
                this.clb.TextFormat = QOK.A(83010);
                this.clb.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.clb.UseDefaultTabOrder = ROK.A(113030) != 0;
                this.clb.WatermarkText = "";
                this.clb.ZeroNotAllowed = ROK.A(113034) != 0;
                // 
                // clc
                // 
                resources.ApplyResources(this.clc, QOK.A(227038));
                this.clc.BackColor = System.Drawing.Color.Transparent;
                this.clc.Name = QOK.A(227038);
                // 
                // cld
                // 
                resources.ApplyResources(this.cld, QOK.A(227073));
                this.cld.BackColor = System.Drawing.Color.Transparent;
                this.cld.Name = QOK.A(227073);
                // 
                // cle
                // 
                resources.ApplyResources(this.cle, QOK.A(227092));
                this.cle.BackColor = System.Drawing.Color.Transparent;
                this.cle.Name = QOK.A(227092);
                // 
                // clf
                // 
                resources.ApplyResources(this.clf, QOK.A(227107));
                this.clf.BackColor = System.Drawing.Color.Transparent;
                this.clf.Name = QOK.A(227107);
                // 
                // clg
                // 
                this.clg.AllowEmptyText = ROK.A(113038) != 0;
                this.clg.AllowEqualToMaximumLimit = ROK.A(113042) != 0;
                this.clg.AllowEqualToMinimumLimit = ROK.A(113046) != 0;
                this.clg.AllowIntegersOnly = ROK.A(113050) != 0;
                this.clg.BackColor = System.Drawing.SystemColors.Window;
                this.clg.ErrorMessageShowingDelay = ROK.A(113054);
                resources.ApplyResources(this.clg, QOK.A(227122));
                this.clg.MaximumAllowed = ROK.esw(113058);
                this.clg.MinimumAllowed = ROK.esw(113062);
                this.clg.Name = QOK.A(227122);
                this.clg.NegativeNotAllowed = ROK.A(113066) != 0;
                this.clg.ShowErrorMessageAtTextChange = ROK.A(113070) != 0;
                this.clg.ShowScientificNotations = ROK.A(113074) != 0;
                this.clg.ShowWatermarkText = ROK.A(113078) != 0;
                this.clg.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.clg.TextBoxValue = ROK.esw(113082);
                this.clg.TextFormat = QOK.A(83010);
                this.clg.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.clg.UseDefaultTabOrder = ROK.A(113086) != 0;
                this.clg.WatermarkText = "";
                this.clg.ZeroNotAllowed = ROK.A(113090) != 0;
                // 
                // clh
                // 
                resources.ApplyResources(this.clh, QOK.A(227167));
                this.clh.BackColor = System.Drawing.Color.Transparent;
                this.clh.Name = QOK.A(227167);
                // 
                // cli
                // 
                this.cli.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113094);
                this.cli.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(113098);
                this.cli.FormattingEnabled = ROK.A(113102) != 0;
                this.cli.Items.AddRange(new object[] {
            this.clj,
            this.clk});
                resources.ApplyResources(this.cli, QOK.A(227182));
                this.cli.Name = QOK.A(227182);
                resources.ApplyResources(this.clj, QOK.A(133255));
                resources.ApplyResources(this.clk, QOK.A(133276));
                // 
                // cll
                // 
                this.cll.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113118);
                this.cll.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(113122);
                this.cll.FormattingEnabled = ROK.A(113126) != 0;
                this.cll.Items.AddRange(new object[] {
            this.clm,
            this.cln,
            this.clo,
            this.clp});
                resources.ApplyResources(this.cll, QOK.A(227223));
                this.cll.Name = QOK.A(227223);
                resources.ApplyResources(this.clm, QOK.A(133234));
                resources.ApplyResources(this.cln, QOK.A(227256));
                resources.ApplyResources(this.clo, QOK.A(227277));
                resources.ApplyResources(this.clp, QOK.A(227298));
                // 
                // ckv
                // 
                this.ckv.AttachedControl = this.cku;
                this.ckv.Name = QOK.A(227319);
                resources.ApplyResources(this.ckv, QOK.A(227319));
                // 
                // cjq
                // 
                this.cjq.Controls.Add(this.cee);
                resources.ApplyResources(this.cjq, QOK.A(227350));
                this.cjq.Name = QOK.A(227350);
                this.cjq.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(113150), ROK.A(113154), ROK.A(113158));
                this.cjq.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(113162), ROK.A(113166), ROK.A(113170));
                this.cjq.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(113174);
                this.cjq.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(113178), ROK.A(113182), ROK.A(113186));
                this.cjq.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(113190);
                this.cjq.Style.GradientAngle = ROK.A(113194);
                this.cjq.TabItem = this.cgs;
                // 
                // cee
                // 
                this.cee.CanvasColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.cee.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113198);
                this.cee.Controls.Add(this.cng);
                this.cee.Controls.Add(this.cgq);
                this.cee.Controls.Add(this.cgx);
                this.cee.Controls.Add(this.cgw);
                resources.ApplyResources(this.cee, QOK.A(227383));
                this.cee.Name = QOK.A(227383);
                this.cee.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113202);
                this.cee.Style.BackColorGradientAngle = ROK.A(113206);
                this.cee.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113210);
                this.cee.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113214);
                this.cee.Style.BorderBottomWidth = ROK.A(113218);
                this.cee.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113222);
                this.cee.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113226);
                this.cee.Style.BorderLeftWidth = ROK.A(113230);
                this.cee.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113234);
                this.cee.Style.BorderRightWidth = ROK.A(113238);
                this.cee.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113242);
                this.cee.Style.BorderTopWidth = ROK.A(113246);
                this.cee.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113250);
                this.cee.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113254);
                // 
                // cng
                // 
                this.cng.BackColor = System.Drawing.Color.Transparent;
                this.cng.CanvasColor = System.Drawing.SystemColors.Control;
                this.cng.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113258);
                this.cng.Controls.Add(this.cnh);
                this.cng.Controls.Add(this.cni);
                this.cng.Controls.Add(this.cnj);
                resources.ApplyResources(this.cng, QOK.A(227424));
                this.cng.Name = QOK.A(227424);
                this.cng.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113262);
                this.cng.Style.BackColorGradientAngle = ROK.A(113266);
                this.cng.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113270);
                this.cng.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113274);
                this.cng.Style.BorderBottomWidth = ROK.A(113278);
                this.cng.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113282);
                this.cng.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113286);
                this.cng.Style.BorderLeftWidth = ROK.A(113290);
                this.cng.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113294);
                this.cng.Style.BorderRightWidth = ROK.A(113298);
                this.cng.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113302);
                this.cng.Style.BorderTopWidth = ROK.A(113306);
                this.cng.Style.CornerDiameter = ROK.A(113310);
                this.cng.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(113314);
                this.cng.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113318);
                this.cng.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113322);
                this.cng.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113326);
                // 
                // cgq
                // 
                this.cgq.BackColor = System.Drawing.Color.Transparent;
                this.cgq.CanvasColor = System.Drawing.SystemColors.Control;
                this.cgq.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113330);
                this.cgq.Controls.Add(this.cjo);
                this.cgq.Controls.Add(this.cjp);
                this.cgq.Controls.Add(this.cif);
                this.cgq.Controls.Add(this.cjn);
                this.cgq.Controls.Add(this.cie);
                this.cgq.Controls.Add(this.cjm);
                this.cgq.Controls.Add(this.cid);
                this.cgq.Controls.Add(this.cjl);
                this.cgq.Controls.Add(this.cic);
                this.cgq.Controls.Add(this.cjk);
                this.cgq.Controls.Add(this.cjg);
                this.cgq.Controls.Add(this.cjj);
                this.cgq.Controls.Add(this.cjh);
                this.cgq.Controls.Add(this.cji);
                resources.ApplyResources(this.cgq, QOK.A(227471));
                this.cgq.Name = QOK.A(227471);
                this.cgq.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113334);
                this.cgq.Style.BackColorGradientAngle = ROK.A(113338);
                this.cgq.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113342);
                this.cgq.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113346);
                this.cgq.Style.BorderBottomWidth = ROK.A(113350);
                this.cgq.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113354);
                this.cgq.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113358);
                this.cgq.Style.BorderLeftWidth = ROK.A(113362);
                this.cgq.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113366);
                this.cgq.Style.BorderRightWidth = ROK.A(113370);
                this.cgq.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113374);
                this.cgq.Style.BorderTopWidth = ROK.A(113378);
                this.cgq.Style.CornerDiameter = ROK.A(113382);
                this.cgq.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(113386);
                this.cgq.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113390);
                this.cgq.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113394);
                this.cgq.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113398);
                // 
                // cjo
                // 
                this.cjo.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cjo, QOK.A(227516));
                this.cjo.Name = QOK.A(227516);
                // 
                // cjp
                // 
                this.cjp.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cjp, QOK.A(227531));
                this.cjp.Name = QOK.A(227531);
                // 
                // cjn
                // 
                this.cjn.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cjn, QOK.A(227546));
                this.cjn.Name = QOK.A(227546);
                // 
                // cjm
                // 
                this.cjm.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cjm, QOK.A(227561));
                this.cjm.Name = QOK.A(227561);
                // 
                // cjl
                // 
                this.cjl.Image = ((System.Drawing.Image)(ToolbarImageResources.ScaleV));
                resources.ApplyResources(this.cjl, QOK.A(227576));
                this.cjl.Name = QOK.A(227576);
                this.cjl.TabStop = ROK.A(113402) != 0;
                // 
                // cjk
                // 
                this.cjk.Image = ((System.Drawing.Image)(ToolbarImageResources.ScaleH));
                resources.ApplyResources(this.cjk, QOK.A(227599));
                this.cjk.Name = QOK.A(227599);
                this.cjk.TabStop = ROK.A(113406) != 0;
                // 
                // cjg
                // 
                resources.ApplyResources(this.cjg, QOK.A(227622));
                this.cjg.BackColor = System.Drawing.Color.Transparent;
                this.cjg.Name = QOK.A(227622);
                // 
                // cjj
                // 
                this.cjj.Image = ((System.Drawing.Image)(ToolbarImageResources.Oblique));
                resources.ApplyResources(this.cjj, QOK.A(227637));
                this.cjj.Name = QOK.A(227637);
                this.cjj.TabStop = ROK.A(113410) != 0;
                // 
                // cjh
                // 
                resources.ApplyResources(this.cjh, QOK.A(227660));
                this.cjh.BackColor = System.Drawing.Color.Transparent;
                this.cjh.Name = QOK.A(227660);
                // 
                // cji
                // 
                this.cji.Image = ((System.Drawing.Image)(ToolbarImageResources.Rotation2));
                resources.ApplyResources(this.cji, QOK.A(227675));
                this.cji.Name = QOK.A(227675);
                this.cji.TabStop = ROK.A(113414) != 0;
                // 
                // cgx
                // 
                this.cgx.BackColor = System.Drawing.Color.Transparent;
                this.cgx.CanvasColor = System.Drawing.SystemColors.Control;
                this.cgx.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113418);
                this.cgx.Controls.Add(this.cia);
                this.cgx.Controls.Add(this.cib);
                this.cgx.Controls.Add(this.chz);
                this.cgx.Controls.Add(this.cgv);
                resources.ApplyResources(this.cgx, QOK.A(227698));
                this.cgx.Name = QOK.A(227698);
                this.cgx.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113422);
                this.cgx.Style.BackColorGradientAngle = ROK.A(113426);
                this.cgx.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113430);
                this.cgx.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113434);
                this.cgx.Style.BorderBottomWidth = ROK.A(113438);
                this.cgx.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113442);
                this.cgx.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113446);
                this.cgx.Style.BorderLeftWidth = ROK.A(113450);
                this.cgx.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113454);
                this.cgx.Style.BorderRightWidth = ROK.A(113458);
                this.cgx.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113462);
                this.cgx.Style.BorderTopWidth = ROK.A(113466);
                this.cgx.Style.CornerDiameter = ROK.A(113470);
                this.cgx.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(113474);
                this.cgx.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113478);
                this.cgx.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113482);
                this.cgx.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113486);
                // 
                // cia
                // 
                resources.ApplyResources(this.cia, QOK.A(227729));
                this.cia.CheckBoxStyle = (DevComponents.DotNetBar.eCheckBoxStyle)ROK.A(113490);
                this.cia.Checked = ROK.A(113494) != 0;
                this.cia.CheckState = (System.Windows.Forms.CheckState)ROK.A(113498);
                this.cia.CheckValue = QOK.A(82824);
                this.cia.Name = QOK.A(227729);
                this.cia.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.A);
                // 
                // cib
                // 
                resources.ApplyResources(this.cib, QOK.A(227766));
                this.cib.CheckBoxStyle = (DevComponents.DotNetBar.eCheckBoxStyle)ROK.A(113502);
                this.cib.Name = QOK.A(227766);
                this.cib.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.A);
                // 
                // chz
                // 
                this.chz.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113506);
                this.chz.FormattingEnabled = ROK.A(113510) != 0;
                resources.ApplyResources(this.chz, QOK.A(227805));
                this.chz.Name = QOK.A(227805);
                this.chz.SelectedIndexChanged += new System.EventHandler(this.MB);
                this.chz.TextChanged += new System.EventHandler(this.KB);
                // 
                // cgv
                // 
                this.cgv.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113514);
                this.cgv.FormattingEnabled = ROK.A(113518) != 0;
                resources.ApplyResources(this.cgv, QOK.A(227844));
                this.cgv.Name = QOK.A(227844);
                this.cgv.SelectedIndexChanged += new System.EventHandler(this.LB);
                this.cgv.TextChanged += new System.EventHandler(this.JB);
                // 
                // cgw
                // 
                this.cgw.BackColor = System.Drawing.Color.Transparent;
                this.cgw.CanvasColor = System.Drawing.SystemColors.Control;
                this.cgw.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113522);
                this.cgw.Controls.Add(this.chr);
                this.cgw.Controls.Add(this.cht);
                this.cgw.Controls.Add(this.chs);
                this.cgw.Controls.Add(this.chu);
                this.cgw.Controls.Add(this.chy);
                this.cgw.Controls.Add(this.chq);
                this.cgw.Controls.Add(this.chx);
                this.cgw.Controls.Add(this.chv);
                this.cgw.Controls.Add(this.chw);
                resources.ApplyResources(this.cgw, QOK.A(227881));
                this.cgw.Name = QOK.A(227881);
                this.cgw.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113526);
                this.cgw.Style.BackColorGradientAngle = ROK.A(113530);
                this.cgw.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113534);
                this.cgw.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113538);
                this.cgw.Style.BorderBottomWidth = ROK.A(113542);
                this.cgw.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113546);
                this.cgw.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113550);
                this.cgw.Style.BorderLeftWidth = ROK.A(113554);
                this.cgw.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113558);
                this.cgw.Style.BorderRightWidth = ROK.A(113562);
                this.cgw.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113566);
                this.cgw.Style.BorderTopWidth = ROK.A(113570);
                this.cgw.Style.CornerDiameter = ROK.A(113574);
                this.cgw.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(113578);
                this.cgw.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113582);
                this.cgw.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113586);
                this.cgw.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113590);
                // 
                // cgs
                // 
                this.cgs.AttachedControl = this.cjq;
                this.cgs.BackColor = System.Drawing.Color.Transparent;
                this.cgs.Name = QOK.A(227920);
                resources.ApplyResources(this.cgs, QOK.A(227920));
                // 
                // ckg
                // 
                this.ckg.Controls.Add(this.cki);
                resources.ApplyResources(this.ckg, QOK.A(227961));
                this.ckg.Name = QOK.A(227961);
                this.ckg.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(113594), ROK.A(113598), ROK.A(113602));
                this.ckg.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(113606), ROK.A(113610), ROK.A(113614));
                this.ckg.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(113618);
                this.ckg.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(113622), ROK.A(113626), ROK.A(113630));
                this.ckg.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(113634);
                this.ckg.Style.GradientAngle = ROK.A(113638);
                this.ckg.TabItem = this.ckh;
                // 
                // cki
                // 
                this.cki.CanvasColor = System.Drawing.SystemColors.Control;
                this.cki.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113642);
                this.cki.Controls.Add(this.ckt);
                this.cki.Controls.Add(this.ckn);
                this.cki.Controls.Add(this.ckq);
                resources.ApplyResources(this.cki, QOK.A(227994));
                this.cki.Name = QOK.A(227994);
                this.cki.Style.Alignment = (System.Drawing.StringAlignment)ROK.A(113646);
                this.cki.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113650);
                this.cki.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113654);
                this.cki.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(113658);
                this.cki.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113662);
                this.cki.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113666);
                this.cki.Style.GradientAngle = ROK.A(113670);
                // 
                // ckt
                // 
                this.ckt.Controls.Add(this.cmi);
                this.ckt.Controls.Add(this.cmj);
                this.ckt.Controls.Add(this.ckj);
                this.ckt.Controls.Add(this.ckp);
                this.ckt.Controls.Add(this.ckk);
                this.ckt.Controls.Add(this.cko);
                this.ckt.Controls.Add(this.ckl);
                this.ckt.Controls.Add(this.ckm);
                resources.ApplyResources(this.ckt, QOK.A(228025));
                this.ckt.Name = QOK.A(228025);
                // 
                // cmi
                // 
                this.cmi.AllowEmptyText = ROK.A(113674) != 0;
                this.cmi.AllowEqualToMaximumLimit = ROK.A(113678) != 0;
                this.cmi.AllowEqualToMinimumLimit = ROK.A(113682) != 0;
                this.cmi.AllowIntegersOnly = ROK.A(113686) != 0;
                this.cmi.BackColor = System.Drawing.SystemColors.Window;
                this.cmi.BorderStyle = (System.Windows.Forms.BorderStyle)ROK.A(113690);
                this.cmi.ErrorMessageShowingDelay = ROK.A(113694);
                resources.ApplyResources(this.cmi, QOK.A(228076));
                this.cmi.MaximumAllowed = ROK.esw(113698);
                this.cmi.MinimumAllowed = ROK.esw(113702);
                this.cmi.Name = QOK.A(228076);
                this.cmi.NegativeNotAllowed = ROK.A(113706) != 0;
                this.cmi.ShowErrorMessageAtTextChange = ROK.A(113710) != 0;
                this.cmi.ShowScientificNotations = ROK.A(113714) != 0;
                this.cmi.ShowWatermarkText = ROK.A(113718) != 0;
                this.cmi.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.cmi.TextBoxValue = ROK.esw(113722);
                this.cmi.TextFormat = QOK.A(220450);
                this.cmi.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.cmi.UseDefaultTabOrder = ROK.A(113726) != 0;
                this.cmi.WatermarkText = "";
                this.cmi.ZeroNotAllowed = ROK.A(113730) != 0;
                // 
                // cmj
                // 
                resources.ApplyResources(this.cmj, QOK.A(228129));
                this.cmj.Name = QOK.A(228129);
                // 
                // ckj
                // 
                this.ckj.AllowEmptyText = ROK.A(113734) != 0;
                this.ckj.AllowEqualToMaximumLimit = ROK.A(113738) != 0;
                this.ckj.AllowEqualToMinimumLimit = ROK.A(113742) != 0;
                this.ckj.AllowIntegersOnly = ROK.A(113746) != 0;
                this.ckj.BackColor = System.Drawing.SystemColors.Window;
                this.ckj.BorderStyle = (System.Windows.Forms.BorderStyle)ROK.A(113750);
                this.ckj.ErrorMessageShowingDelay = ROK.A(113754);
                resources.ApplyResources(this.ckj, QOK.A(228146));
                this.ckj.MaximumAllowed = ROK.esw(113758);
                this.ckj.MinimumAllowed = ROK.esw(113762);
                this.ckj.Name = QOK.A(228146);
                this.ckj.NegativeNotAllowed = ROK.A(113766) != 0;
                this.ckj.ShowErrorMessageAtTextChange = ROK.A(113770) != 0;
                this.ckj.ShowScientificNotations = ROK.A(113774) != 0;
                this.ckj.ShowWatermarkText = ROK.A(113778) != 0;
                this.ckj.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.ckj.TextBoxValue = ROK.esw(113782);
                this.ckj.TextFormat = QOK.A(220450);
                this.ckj.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.ckj.UseDefaultTabOrder = ROK.A(113786) != 0;
                this.ckj.WatermarkText = "";
                this.ckj.ZeroNotAllowed = ROK.A(113790) != 0;
                // 
                // ckp
                // 
                resources.ApplyResources(this.ckp, QOK.A(228187));
                this.ckp.Name = QOK.A(228187);
                // 
                // ckk
                // 
                resources.ApplyResources(this.ckk, QOK.A(228202));
                this.ckk.Name = QOK.A(228202);
                // 
                // cko
                // 
                resources.ApplyResources(this.cko, QOK.A(228217));
                this.cko.Name = QOK.A(228217);
                // 
                // ckl
                // 
                this.ckl.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113794);
                this.ckl.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(113798);
                resources.ApplyResources(this.ckl, QOK.A(228232));
                this.ckl.Name = QOK.A(228232);
                this.ckl.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // ckm
                // 
                this.ckm.AllowEmptyText = ROK.A(113802) != 0;
                this.ckm.AllowEqualToMaximumLimit = ROK.A(113806) != 0;
                this.ckm.AllowEqualToMinimumLimit = ROK.A(113810) != 0;
                this.ckm.AllowIntegersOnly = ROK.A(113814) != 0;
                this.ckm.BackColor = System.Drawing.SystemColors.Window;
                this.ckm.BorderStyle = (System.Windows.Forms.BorderStyle)ROK.A(113818);
                this.ckm.ErrorMessageShowingDelay = ROK.A(113822);
                resources.ApplyResources(this.ckm, QOK.A(228273));
                this.ckm.MaximumAllowed = ROK.esw(113826);
                this.ckm.MinimumAllowed = ROK.esw(113830);
                this.ckm.Name = QOK.A(228273);
                this.ckm.NegativeNotAllowed = ROK.A(113834) != 0;
                this.ckm.ShowErrorMessageAtTextChange = ROK.A(113838) != 0;
                this.ckm.ShowScientificNotations = ROK.A(113842) != 0;
                this.ckm.ShowWatermarkText = ROK.A(113846) != 0;
                this.ckm.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.ckm.TextBoxValue = ROK.esw(113850);
                this.ckm.TextFormat = QOK.A(82983);
                this.ckm.Tooltip = UIStrings.VerticallyDistribute_Centers;
                this.ckm.UseDefaultTabOrder = ROK.A(113854) != 0;
                this.ckm.WatermarkText = "";
                this.ckm.ZeroNotAllowed = ROK.A(113858) != 0;
                // 
                // ckn
                // 
                this.ckn.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(113862);
                this.ckn.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(113866);
                resources.ApplyResources(this.ckn, QOK.A(228306));
                this.ckn.Name = QOK.A(228306);
                this.ckn.SelectedIndexChanged += new System.EventHandler(this.U);
                // 
                // ckq
                // 
                resources.ApplyResources(this.ckq, QOK.A(228337));
                this.ckq.Name = QOK.A(228337);
                // 
                // ckh
                // 
                this.ckh.AttachedControl = this.ckg;
                this.ckh.Name = QOK.A(228352);
                resources.ApplyResources(this.ckh, QOK.A(228352));
                // 
                // cjs
                // 
                this.cjs.Controls.Add(this.ceg);
                resources.ApplyResources(this.cjs, QOK.A(228391));
                this.cjs.Name = QOK.A(228391);
                this.cjs.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(113870), ROK.A(113874), ROK.A(113878));
                this.cjs.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(113882), ROK.A(113886), ROK.A(113890));
                this.cjs.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(113894);
                this.cjs.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(113898), ROK.A(113902), ROK.A(113906));
                this.cjs.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(113910);
                this.cjs.Style.GradientAngle = ROK.A(113914);
                this.cjs.TabItem = this.cgr;
                // 
                // ceg
                // 
                this.ceg.CanvasColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.ceg.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(113918);
                this.ceg.Controls.Add(this.cfs);
                this.ceg.Controls.Add(this.cgp);
                resources.ApplyResources(this.ceg, QOK.A(228424));
                this.ceg.Name = QOK.A(228424);
                this.ceg.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113922);
                this.ceg.Style.BackColorGradientAngle = ROK.A(113926);
                this.ceg.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113930);
                this.ceg.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113934);
                this.ceg.Style.BorderBottomWidth = ROK.A(113938);
                this.ceg.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113942);
                this.ceg.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113946);
                this.ceg.Style.BorderLeftWidth = ROK.A(113950);
                this.ceg.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113954);
                this.ceg.Style.BorderRightWidth = ROK.A(113958);
                this.ceg.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(113962);
                this.ceg.Style.BorderTopWidth = ROK.A(113966);
                this.ceg.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(113970);
                this.ceg.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(113974);
                // 
                // cfs
                // 
                this.cfs.BackColor = System.Drawing.Color.Transparent;
                this.cfs.CanReorderTabs = ROK.A(113978) != 0;
                this.cfs.Controls.Add(this.cfq);
                this.cfs.FixedTabSize = new System.Drawing.Size(ROK.A(113982), ROK.A(113986));
                resources.ApplyResources(this.cfs, QOK.A(228457));
                this.cfs.Name = QOK.A(228457);
                this.cfs.SelectedTabFont = new System.Drawing.Font(QOK.A(201280), ROK.esw(113990), (System.Drawing.FontStyle)ROK.A(113994));
                this.cfs.SelectedTabIndex = ROK.A(113998);
                this.cfs.Style = (DevComponents.DotNetBar.eTabStripStyle)ROK.A(114002);
                this.cfs.TabLayoutType = (DevComponents.DotNetBar.eTabLayoutType)ROK.A(114006);
                this.cfs.Tabs.Add(this.cfr);
                // 
                // cfq
                // 
                this.cfq.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114010);
                this.cfq.Controls.Add(this.clq);
                resources.ApplyResources(this.cfq, QOK.A(228500));
                this.cfq.Name = QOK.A(228500);
                this.cfq.Style.BackColor1.Color = System.Drawing.Color.FromArgb(ROK.A(114014), ROK.A(114018), ROK.A(114022));
                this.cfq.Style.BackColor2.Color = System.Drawing.Color.FromArgb(ROK.A(114026), ROK.A(114030), ROK.A(114034));
                this.cfq.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(114038);
                this.cfq.Style.BorderColor.Color = System.Drawing.Color.FromArgb(ROK.A(114042), ROK.A(114046), ROK.A(114050));
                this.cfq.Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)ROK.A(114054);
                this.cfq.Style.GradientAngle = ROK.A(114058);
                this.cfq.TabItem = this.cfr;
                // 
                // clq
                // 
                this.clq.CanvasColor = System.Drawing.SystemColors.Control;
                this.clq.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114062);
                this.clq.Controls.Add(this.ckc);
                this.clq.Controls.Add(this.cke);
                this.clq.Controls.Add(this.ckf);
                resources.ApplyResources(this.clq, QOK.A(228541));
                this.clq.Name = QOK.A(228541);
                this.clq.Style.Alignment = (System.Drawing.StringAlignment)ROK.A(114066);
                this.clq.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114070);
                this.clq.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114074);
                this.clq.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(114078);
                this.clq.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114082);
                this.clq.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114086);
                this.clq.Style.GradientAngle = ROK.A(114090);
                // 
                // ckc
                // 
                resources.ApplyResources(this.ckc, QOK.A(228558));
                this.ckc.Name = QOK.A(228558);
                // 
                // cke
                // 
                this.cke.Border.Class = QOK.A(132750);
                resources.ApplyResources(this.cke, QOK.A(228599));
                this.cke.Name = QOK.A(228599);
                // 
                // ckf
                // 
                resources.ApplyResources(this.ckf, QOK.A(133444));
                this.ckf.BackColor = System.Drawing.Color.Transparent;
                this.ckf.Name = QOK.A(133444);
                // 
                // cfr
                // 
                this.cfr.AttachedControl = this.cfq;
                this.cfr.Name = QOK.A(228640);
                resources.ApplyResources(this.cfr, QOK.A(228640));
                // 
                // cgp
                // 
                this.cgp.BackColor = System.Drawing.Color.Transparent;
                this.cgp.CanvasColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.cgp.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114094);
                this.cgp.Controls.Add(this.clz);
                this.cgp.Controls.Add(this.clv);
                this.cgp.Controls.Add(this.clt);
                this.cgp.Controls.Add(this.clu);
                this.cgp.Controls.Add(this.clr);
                this.cgp.Controls.Add(this.cls);
                this.cgp.Controls.Add(this.cjr);
                this.cgp.Controls.Add(this.cft);
                resources.ApplyResources(this.cgp, QOK.A(228665));
                this.cgp.Name = QOK.A(228665);
                this.cgp.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114098);
                this.cgp.Style.BackColorGradientAngle = ROK.A(114102);
                this.cgp.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114106);
                this.cgp.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114110);
                this.cgp.Style.BorderBottomWidth = ROK.A(114114);
                this.cgp.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114118);
                this.cgp.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114122);
                this.cgp.Style.BorderLeftWidth = ROK.A(114126);
                this.cgp.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114130);
                this.cgp.Style.BorderRightWidth = ROK.A(114134);
                this.cgp.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114138);
                this.cgp.Style.BorderTopWidth = ROK.A(114142);
                this.cgp.Style.CornerDiameter = ROK.A(114146);
                this.cgp.Style.CornerType = (DevComponents.DotNetBar.eCornerType)ROK.A(114150);
                this.cgp.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(114154);
                this.cgp.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114158);
                this.cgp.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(114162);
                // 
                // clz
                // 
                this.clz.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114166);
                this.clz.BackColor = System.Drawing.Color.Transparent;
                this.clz.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114170);
                this.clz.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(114174);
                this.clz.Image = ((System.Drawing.Image)(QMJ.DeleteItem));
                resources.ApplyResources(this.clz, QOK.A(228706));
                this.clz.Name = QOK.A(228706);
                this.clz.Click += new System.EventHandler(this.AC);
                // 
                // clv
                // 
                resources.ApplyResources(this.clv, QOK.A(228769));
                this.clv.Name = QOK.A(228769);
                this.clv.CheckedChanged += new System.EventHandler(this.BC);
                // 
                // clt
                // 
                this.clt.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114178);
                this.clt.BackColor = System.Drawing.Color.Transparent;
                this.clt.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114182);
                this.clt.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(114186);
                this.clt.Image = ((System.Drawing.Image)(QMJ.add16));
                resources.ApplyResources(this.clt, QOK.A(228844));
                this.clt.Name = QOK.A(228844);
                this.clt.Click += new System.EventHandler(this.YB);
                // 
                // clu
                // 
                this.clu.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114190);
                this.clu.BackColor = System.Drawing.Color.Transparent;
                this.clu.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114194);
                this.clu.DialogResult = (System.Windows.Forms.DialogResult)ROK.A(114198);
                this.clu.Image = ((System.Drawing.Image)(QMJ.EditItem));
                resources.ApplyResources(this.clu, QOK.A(228901));
                this.clu.Name = QOK.A(228901);
                this.clu.Click += new System.EventHandler(this.ZB);
                // 
                // clr
                // 
                this.clr.DrawMode = (System.Windows.Forms.DrawMode)ROK.A(114202);
                this.clr.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(114206);
                this.clr.DropDownWidth = ROK.A(114210);
                this.clr.Items.AddRange(new object[] {
            resources.GetString(QOK.A(228960)),
            resources.GetString(QOK.A(229021))});
                resources.ApplyResources(this.clr, QOK.A(229084));
                this.clr.Name = QOK.A(229084);
                this.clr.SelectedIndexChanged += new System.EventHandler(this.XB);
                // 
                // cls
                // 
                resources.ApplyResources(this.cls, QOK.A(229133));
                this.cls.Name = QOK.A(229133);
                // 
                // cjr
                // 
                this.cjr.Border.Class = QOK.A(132750);
                resources.ApplyResources(this.cjr, QOK.A(229178));
                this.cjr.Name = QOK.A(229178);
                // 
                // cft
                // 
                resources.ApplyResources(this.cft, QOK.A(229209));
                this.cft.Name = QOK.A(229209);
                // 
                // cgr
                // 
                this.cgr.AttachedControl = this.cjs;
                this.cgr.BackColor = System.Drawing.Color.Transparent;
                this.cgr.Name = QOK.A(229230);
                resources.ApplyResources(this.cgr, QOK.A(229230));
                // 
                // cfn
                // 
                this.cfn.CanvasColor = System.Drawing.SystemColors.Control;
                this.cfn.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114226);
                this.cfn.Controls.Add(this.cgu);
                resources.ApplyResources(this.cfn, QOK.A(229267));
                this.cfn.Name = QOK.A(229267);
                this.cfn.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114230);
                this.cfn.Style.BackColorGradientAngle = ROK.A(114234);
                this.cfn.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114238);
                this.cfn.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114242);
                this.cfn.Style.BorderBottomWidth = ROK.A(114246);
                this.cfn.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114250);
                this.cfn.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114254);
                this.cfn.Style.BorderLeftWidth = ROK.A(114258);
                this.cfn.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114262);
                this.cfn.Style.BorderRightWidth = ROK.A(114266);
                this.cfn.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)ROK.A(114270);
                this.cfn.Style.BorderTopWidth = ROK.A(114274);
                this.cfn.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(114278);
                this.cfn.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(114282);
                // 
                // cff
                // 
                this.cff.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114286);
                this.cff.Controls.Add(this.cey);
                resources.ApplyResources(this.cff, QOK.A(229304));
                this.cff.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cem,
            this.cly,
            this.cek,
            this.cep,
            this.cmr,
            this.cga});
                this.cff.Name = QOK.A(229304);
                this.cff.Stretch = ROK.A(114318) != 0;
                this.cff.Style = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114322);
                this.cff.TabStop = ROK.A(114326) != 0;
                // 
                // cey
                // 
                this.cey.BackColor = System.Drawing.Color.Transparent;
                this.cey.Controls.Add(this.cfg);
                this.cey.Controls.Add(this.cfh);
                this.cey.Controls.Add(this.cfi);
                this.cey.Controls.Add(this.cfj);
                this.cey.Controls.Add(this.cex);
                this.cey.Controls.Add(this.cfk);
                resources.ApplyResources(this.cey, QOK.A(229313));
                this.cey.Name = QOK.A(229313);
                // 
                // cfg
                // 
                this.cfg.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114330);
                this.cfg.BackColor = System.Drawing.Color.Transparent;
                this.cfg.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114334);
                this.cfg.CheckOnClick = ROK.A(114338) != 0;
                this.cfg.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114342);
                resources.ApplyResources(this.cfg, QOK.A(229326));
                this.cfg.FocusCuesEnabled = ROK.A(114346) != 0;
                this.cfg.ForeColor = System.Drawing.Color.Transparent;
                this.cfg.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114350);
                this.cfg.Image = ((System.Drawing.Image)(ToolbarImageResources.Redo));
                this.cfg.Name = QOK.A(229326);
                this.cfg.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfg.Click += new System.EventHandler(this.P);
                // 
                // cfh
                // 
                this.cfh.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114354);
                this.cfh.BackColor = System.Drawing.Color.Transparent;
                this.cfh.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114358);
                this.cfh.CheckOnClick = ROK.A(114362) != 0;
                this.cfh.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114366);
                resources.ApplyResources(this.cfh, QOK.A(229341));
                this.cfh.FocusCuesEnabled = ROK.A(114370) != 0;
                this.cfh.ForeColor = System.Drawing.Color.Transparent;
                this.cfh.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114374);
                this.cfh.Image = ((System.Drawing.Image)(ToolbarImageResources.Undo));
                this.cfh.Name = QOK.A(229341);
                this.cfh.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfh.Click += new System.EventHandler(this.O);
                // 
                // cfi
                // 
                this.cfi.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114378);
                this.cfi.BackColor = System.Drawing.Color.Transparent;
                this.cfi.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114382);
                this.cfi.CheckOnClick = ROK.A(114386) != 0;
                this.cfi.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114390);
                resources.ApplyResources(this.cfi, QOK.A(229356));
                this.cfi.FocusCuesEnabled = ROK.A(114394) != 0;
                this.cfi.ForeColor = System.Drawing.Color.Transparent;
                this.cfi.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114398);
                this.cfi.Image = ((System.Drawing.Image)(ToolbarImageResources.Paste));
                this.cfi.Name = QOK.A(229356);
                this.cfi.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfi.Click += new System.EventHandler(this.I);
                // 
                // cfj
                // 
                this.cfj.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114402);
                this.cfj.BackColor = System.Drawing.Color.Transparent;
                this.cfj.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114406);
                this.cfj.CheckOnClick = ROK.A(114410) != 0;
                this.cfj.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114414);
                resources.ApplyResources(this.cfj, QOK.A(229373));
                this.cfj.FocusCuesEnabled = ROK.A(114418) != 0;
                this.cfj.ForeColor = System.Drawing.Color.Transparent;
                this.cfj.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114422);
                this.cfj.Image = ((System.Drawing.Image)(ToolbarImageResources.Copy));
                this.cfj.Name = QOK.A(229373);
                this.cfj.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfj.Click += new System.EventHandler(this.H);
                // 
                // cex
                // 
                this.cex.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.cex, QOK.A(229388));
                this.cex.Name = QOK.A(229388);
                // 
                // cfk
                // 
                this.cfk.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114426);
                this.cfk.BackColor = System.Drawing.Color.Transparent;
                this.cfk.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114430);
                this.cfk.CheckOnClick = ROK.A(114434) != 0;
                this.cfk.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114438);
                resources.ApplyResources(this.cfk, QOK.A(229401));
                this.cfk.FocusCuesEnabled = ROK.A(114442) != 0;
                this.cfk.ForeColor = System.Drawing.Color.Transparent;
                this.cfk.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114446);
                this.cfk.Image = ((System.Drawing.Image)(ToolbarImageResources.Cut));
                this.cfk.Name = QOK.A(229401);
                this.cfk.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfk.Click += new System.EventHandler(this.G);
                // 
                // cem
                // 
                this.cem.Name = QOK.A(229414);
                this.cem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cew,
            this.clw});
                resources.ApplyResources(this.cem, QOK.A(229414));
                this.cem.TextColor = System.Drawing.SystemColors.ControlText;
                this.cem.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(this.A);
                // 
                // cew
                // 
                this.cew.AllowItemResize = ROK.A(114462) != 0;
                this.cew.Control = null;
                this.cew.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114466);
                this.cew.Name = QOK.A(229443);
                // 
                // clw
                // 
                this.clw.Name = QOK.A(229486);
                this.clw.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.clx});
                resources.ApplyResources(this.clw, QOK.A(229486));
                this.clw.TextColor = System.Drawing.SystemColors.ControlText;
                // 
                // clx
                // 
                this.clx.AllowItemResize = ROK.A(114478) != 0;
                this.clx.Control = null;
                this.clx.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114482);
                this.clx.Name = QOK.A(229513);
                // 
                // cly
                // 
                this.cly.Name = QOK.A(229556);
                resources.ApplyResources(this.cly, QOK.A(229556));
                this.cly.TextColor = System.Drawing.SystemColors.ControlText;
                this.cly.Click += new System.EventHandler(this.WB);
                // 
                // cek
                // 
                this.cek.BeginGroup = ROK.A(114486) != 0;
                this.cek.Name = QOK.A(229607);
                // 
                // cep
                // 
                this.cep.AllowItemResize = ROK.A(114490) != 0;
                this.cep.Control = this.cey;
                this.cep.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114494);
                this.cep.Name = QOK.A(229634);
                // 
                // cmr
                // 
                this.cmr.AutoExpandOnClick = ROK.A(114498) != 0;
                this.cmr.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cmr.ImagePaddingHorizontal = ROK.A(114502);
                this.cmr.Name = QOK.A(229679);
                this.cmr.SplitButton = ROK.A(114506) != 0;
                this.cmr.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cms,
            this.cmt,
            this.cmu,
            this.cmv});
                this.cmr.SubItemsExpandWidth = ROK.A(114530);
                this.cmr.Click += new System.EventHandler(this.S);
                // 
                // cms
                // 
                this.cms.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cms.ImagePaddingHorizontal = ROK.A(114534);
                this.cms.Name = QOK.A(229710);
                resources.ApplyResources(this.cms, QOK.A(229710));
                this.cms.Click += new System.EventHandler(this.S);
                // 
                // cmt
                // 
                this.cmt.Image = ((System.Drawing.Image)(QMJ.OutlineBeforeHatch));
                this.cmt.ImagePaddingHorizontal = ROK.A(114538);
                this.cmt.Name = QOK.A(229763);
                resources.ApplyResources(this.cmt, QOK.A(229763));
                this.cmt.Click += new System.EventHandler(this.S);
                // 
                // cmu
                // 
                this.cmu.Image = ((System.Drawing.Image)(QMJ.HatchBeforeOutline));
                this.cmu.ImagePaddingHorizontal = ROK.A(114542);
                this.cmu.Name = QOK.A(229830);
                resources.ApplyResources(this.cmu, QOK.A(229830));
                this.cmu.Click += new System.EventHandler(this.S);
                // 
                // cmv
                // 
                this.cmv.Image = ((System.Drawing.Image)(QMJ.HatchOnly));
                this.cmv.ImagePaddingHorizontal = ROK.A(114546);
                this.cmv.Name = QOK.A(229897);
                resources.ApplyResources(this.cmv, QOK.A(229897));
                this.cmv.Click += new System.EventHandler(this.S);
                // 
                // cga
                // 
                this.cga.DropDownHeight = ROK.A(114550);
                this.cga.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(114554);
                this.cga.ItemHeight = ROK.A(114558);
                this.cga.Name = QOK.A(229946);
                resources.ApplyResources(this.cga, QOK.A(229946));
                this.cga.ComboBoxTextChanged += new System.EventHandler(this.D);
                this.cga.SelectedIndexChanged += new System.EventHandler(this.C);
                this.cga.MouseLeave += new System.EventHandler(this.E);
                // 
                // cel
                // 
                this.cel.AllowItemResize = ROK.A(114562) != 0;
                this.cel.Control = null;
                this.cel.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114566);
                this.cel.Name = QOK.A(229961);
                // 
                // cfm
                // 
                this.cfm.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114570);
                this.cfm.Controls.Add(this.cev);
                this.cfm.Controls.Add(this.ceu);
                this.cfm.Controls.Add(this.ceo);
                this.cfm.Controls.Add(this.cet);
                resources.ApplyResources(this.cfm, QOK.A(230006));
                this.cfm.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cks,
            this.cgg,
            this.cez,
            this.cej,
            this.ces,
            this.cei,
            this.cer,
            this.ceh,
            this.cen,
            this.cmw});
                this.cfm.Name = QOK.A(230006);
                this.cfm.Stretch = ROK.A(114618) != 0;
                this.cfm.Style = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(114622);
                this.cfm.TabStop = ROK.A(114626) != 0;
                // 
                // cev
                // 
                this.cev.BackColor = System.Drawing.Color.Transparent;
                this.cev.Controls.Add(this.cfz);
                resources.ApplyResources(this.cev, QOK.A(230015));
                this.cev.Name = QOK.A(230015);
                // 
                // ceu
                // 
                this.ceu.BackColor = System.Drawing.Color.Transparent;
                this.ceu.Controls.Add(this.cgc);
                this.ceu.Controls.Add(this.cgd);
                this.ceu.Controls.Add(this.cfu);
                resources.ApplyResources(this.ceu, QOK.A(230028));
                this.ceu.Name = QOK.A(230028);
                // 
                // cgc
                // 
                this.cgc.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114630);
                this.cgc.AutoCheckOnClick = ROK.A(114634) != 0;
                this.cgc.BackColor = System.Drawing.Color.Transparent;
                this.cgc.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114638);
                this.cgc.CheckOnClick = ROK.A(114642) != 0;
                this.cgc.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114646);
                resources.ApplyResources(this.cgc, QOK.A(230041));
                this.cgc.FocusCuesEnabled = ROK.A(114650) != 0;
                this.cgc.ForeColor = System.Drawing.Color.Transparent;
                this.cgc.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114654);
                this.cgc.Image = ((System.Drawing.Image)(ToolbarImageResources.Italic));
                this.cgc.Name = QOK.A(230041);
                this.cgc.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cgc.Click += new System.EventHandler(this.B);
                // 
                // cgd
                // 
                this.cgd.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114658);
                this.cgd.AutoCheckOnClick = ROK.A(114662) != 0;
                this.cgd.BackColor = System.Drawing.Color.Transparent;
                this.cgd.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114666);
                this.cgd.CheckOnClick = ROK.A(114670) != 0;
                this.cgd.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114674);
                resources.ApplyResources(this.cgd, QOK.A(230060));
                this.cgd.FocusCuesEnabled = ROK.A(114678) != 0;
                this.cgd.ForeColor = System.Drawing.Color.Transparent;
                this.cgd.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114682);
                this.cgd.Image = ((System.Drawing.Image)(ToolbarImageResources.Bold));
                this.cgd.Name = QOK.A(230060);
                this.cgd.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cgd.Click += new System.EventHandler(this.A);
                // 
                // cfu
                // 
                this.cfu.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114686);
                this.cfu.BackColor = System.Drawing.Color.Transparent;
                this.cfu.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114690);
                this.cfu.CheckOnClick = ROK.A(114694) != 0;
                this.cfu.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114698);
                resources.ApplyResources(this.cfu, QOK.A(230075));
                this.cfu.FocusCuesEnabled = ROK.A(114702) != 0;
                this.cfu.ForeColor = System.Drawing.Color.Transparent;
                this.cfu.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114706);
                this.cfu.Image = ((System.Drawing.Image)(ToolbarImageResources.Spacing));
                this.cfu.Name = QOK.A(230075);
                this.cfu.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfu.Click += new System.EventHandler(this.Q);
                // 
                // ceo
                // 
                this.ceo.BackColor = System.Drawing.Color.Transparent;
                this.ceo.Controls.Add(this.cgf);
                this.ceo.Controls.Add(this.cge);
                this.ceo.Controls.Add(this.cgb);
                resources.ApplyResources(this.ceo, QOK.A(230116));
                this.ceo.Name = QOK.A(230116);
                // 
                // cgf
                // 
                this.cgf.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114710);
                this.cgf.BackColor = System.Drawing.Color.Transparent;
                this.cgf.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114714);
                this.cgf.CheckOnClick = ROK.A(114718) != 0;
                this.cgf.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114722);
                resources.ApplyResources(this.cgf, QOK.A(230129));
                this.cgf.FocusCuesEnabled = ROK.A(114726) != 0;
                this.cgf.ForeColor = System.Drawing.Color.Transparent;
                this.cgf.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114730);
                this.cgf.Image = ((System.Drawing.Image)(ToolbarImageResources.superscript_subscript_property));
                this.cgf.Name = QOK.A(230129);
                this.cgf.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cgf.Click += new System.EventHandler(this.R);
                // 
                // cge
                // 
                this.cge.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114734);
                this.cge.AutoCheckOnClick = ROK.A(114738) != 0;
                this.cge.BackColor = System.Drawing.Color.Transparent;
                this.cge.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114742);
                this.cge.CheckOnClick = ROK.A(114746) != 0;
                this.cge.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114750);
                resources.ApplyResources(this.cge, QOK.A(230186));
                this.cge.FocusCuesEnabled = ROK.A(114754) != 0;
                this.cge.ForeColor = System.Drawing.Color.Transparent;
                this.cge.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114758);
                this.cge.Image = ((System.Drawing.Image)(ToolbarImageResources.Subscript));
                this.cge.Name = QOK.A(230186);
                this.cge.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cge.Click += new System.EventHandler(this.K);
                // 
                // cgb
                // 
                this.cgb.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114762);
                this.cgb.AutoCheckOnClick = ROK.A(114766) != 0;
                this.cgb.BackColor = System.Drawing.Color.Transparent;
                this.cgb.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114770);
                this.cgb.CheckOnClick = ROK.A(114774) != 0;
                this.cgb.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114778);
                resources.ApplyResources(this.cgb, QOK.A(230211));
                this.cgb.FocusCuesEnabled = ROK.A(114782) != 0;
                this.cgb.ForeColor = System.Drawing.Color.Transparent;
                this.cgb.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114786);
                this.cgb.Image = ((System.Drawing.Image)(ToolbarImageResources.Superscript));
                this.cgb.Name = QOK.A(230211);
                this.cgb.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cgb.Click += new System.EventHandler(this.J);
                // 
                // cet
                // 
                resources.ApplyResources(this.cet, QOK.A(230240));
                this.cet.BackColor = System.Drawing.Color.Transparent;
                this.cet.Controls.Add(this.cfy);
                this.cet.Controls.Add(this.cfw);
                this.cet.Controls.Add(this.cfx);
                this.cet.Controls.Add(this.cfv);
                this.cet.Name = QOK.A(230240);
                // 
                // cfy
                // 
                this.cfy.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114790);
                this.cfy.AutoCheckOnClick = ROK.A(114794) != 0;
                this.cfy.BackColor = System.Drawing.Color.Transparent;
                this.cfy.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114798);
                this.cfy.CheckOnClick = ROK.A(114802) != 0;
                this.cfy.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114806);
                resources.ApplyResources(this.cfy, QOK.A(230253));
                this.cfy.FocusCuesEnabled = ROK.A(114810) != 0;
                this.cfy.ForeColor = System.Drawing.Color.Transparent;
                this.cfy.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114814);
                this.cfy.Image = ((System.Drawing.Image)(ToolbarImageResources.word_wrapping_enable_disable));
                this.cfy.Name = QOK.A(230253);
                this.cfy.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfy.Click += new System.EventHandler(this.F);
                // 
                // cfw
                // 
                this.cfw.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114818);
                this.cfw.AutoCheckOnClick = ROK.A(114822) != 0;
                this.cfw.BackColor = System.Drawing.Color.Transparent;
                this.cfw.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114826);
                this.cfw.CheckOnClick = ROK.A(114830) != 0;
                this.cfw.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114834);
                resources.ApplyResources(this.cfw, QOK.A(230276));
                this.cfw.FocusCuesEnabled = ROK.A(114838) != 0;
                this.cfw.ForeColor = System.Drawing.Color.Transparent;
                this.cfw.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114842);
                this.cfw.Image = ((System.Drawing.Image)(ToolbarImageResources.BackwordCharacter));
                this.cfw.Name = QOK.A(230276);
                this.cfw.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfw.Click += new System.EventHandler(this.M);
                // 
                // cfx
                // 
                this.cfx.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114846);
                this.cfx.AutoCheckOnClick = ROK.A(114850) != 0;
                this.cfx.BackColor = System.Drawing.Color.Transparent;
                this.cfx.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114854);
                this.cfx.CheckOnClick = ROK.A(114858) != 0;
                this.cfx.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114862);
                resources.ApplyResources(this.cfx, QOK.A(230299));
                this.cfx.FocusCuesEnabled = ROK.A(114866) != 0;
                this.cfx.ForeColor = System.Drawing.Color.Transparent;
                this.cfx.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114870);
                this.cfx.Image = ((System.Drawing.Image)(ToolbarImageResources.Upsidedowncharacter));
                this.cfx.Name = QOK.A(230299);
                this.cfx.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfx.Click += new System.EventHandler(this.L);
                // 
                // cfv
                // 
                this.cfv.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(114874);
                this.cfv.AutoCheckOnClick = ROK.A(114878) != 0;
                this.cfv.BackColor = System.Drawing.Color.Transparent;
                this.cfv.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(114882);
                this.cfv.CheckOnClick = ROK.A(114886) != 0;
                this.cfv.ColorTable = (DevComponents.DotNetBar.eButtonColor)ROK.A(114890);
                resources.ApplyResources(this.cfv, QOK.A(230326));
                this.cfv.FocusCuesEnabled = ROK.A(114894) != 0;
                this.cfv.ForeColor = System.Drawing.Color.Transparent;
                this.cfv.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114898);
                this.cfv.Image = ((System.Drawing.Image)(ToolbarImageResources.Kerning));
                this.cfv.Name = QOK.A(230326);
                this.cfv.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
                this.cfv.Click += new System.EventHandler(this.N);
                // 
                // cks
                // 
                this.cks.AllowItemResize = ROK.A(114902) != 0;
                this.cks.Control = null;
                this.cks.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114906);
                this.cks.Name = QOK.A(230347);
                // 
                // cgg
                // 
                this.cgg.Name = QOK.A(230384);
                resources.ApplyResources(this.cgg, QOK.A(230384));
                // 
                // cez
                // 
                this.cez.AllowItemResize = ROK.A(114910) != 0;
                this.cez.Control = this.cev;
                this.cez.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114914);
                this.cez.Name = QOK.A(230411);
                // 
                // cej
                // 
                this.cej.BeginGroup = ROK.A(114918) != 0;
                this.cej.Name = QOK.A(230454);
                // 
                // ces
                // 
                this.ces.AllowItemResize = ROK.A(114922) != 0;
                this.ces.Control = this.ceu;
                this.ces.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114926);
                this.ces.Name = QOK.A(230481);
                // 
                // cei
                // 
                this.cei.BeginGroup = ROK.A(114930) != 0;
                this.cei.Name = QOK.A(230526);
                // 
                // cer
                // 
                this.cer.AllowItemResize = ROK.A(114934) != 0;
                this.cer.Control = this.ceo;
                this.cer.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114938);
                this.cer.Name = QOK.A(230553);
                // 
                // ceh
                // 
                this.ceh.BeginGroup = ROK.A(114942) != 0;
                this.ceh.Name = QOK.A(230598);
                // 
                // cen
                // 
                this.cen.AllowItemResize = ROK.A(114946) != 0;
                this.cen.Control = this.cet;
                this.cen.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(114950);
                this.cen.Name = QOK.A(230625);
                // 
                // cmw
                // 
                this.cmw.AutoExpandOnClick = ROK.A(114954) != 0;
                this.cmw.Checked = ROK.A(114958) != 0;
                this.cmw.CheckStateEnable = ROK.A(114962) != 0;
                this.cmw.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(114966);
                this.cmw.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cmw.ImagePaddingHorizontal = ROK.A(114970);
                this.cmw.Name = QOK.A(230670);
                this.cmw.SplitButton = ROK.A(114974) != 0;
                this.cmw.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cmx,
            this.cmy,
            this.cmz,
            this.cna});
                this.cmw.SubItemsExpandWidth = ROK.A(114998);
                resources.ApplyResources(this.cmw, QOK.A(230670));
                this.cmw.Click += new System.EventHandler(this.T);
                // 
                // cmx
                // 
                this.cmx.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cmx.ImagePaddingHorizontal = ROK.A(115002);
                this.cmx.Name = QOK.A(230713);
                resources.ApplyResources(this.cmx, QOK.A(230713));
                this.cmx.Click += new System.EventHandler(this.T);
                // 
                // cmy
                // 
                this.cmy.Image = ((System.Drawing.Image)(QMJ.OutlineBeforeHatch));
                this.cmy.ImagePaddingHorizontal = ROK.A(115006);
                this.cmy.Name = QOK.A(230778);
                resources.ApplyResources(this.cmy, QOK.A(230778));
                this.cmy.Click += new System.EventHandler(this.T);
                // 
                // cmz
                // 
                this.cmz.Image = ((System.Drawing.Image)(QMJ.HatchBeforeOutline));
                this.cmz.ImagePaddingHorizontal = ROK.A(115010);
                this.cmz.Name = QOK.A(230857);
                resources.ApplyResources(this.cmz, QOK.A(230857));
                this.cmz.Click += new System.EventHandler(this.T);
                // 
                // cna
                // 
                this.cna.Image = ((System.Drawing.Image)(QMJ.HatchOnly));
                this.cna.ImagePaddingHorizontal = ROK.A(115014);
                this.cna.Name = QOK.A(230936);
                this.cna.SubItemsExpandWidth = ROK.A(115018);
                resources.ApplyResources(this.cna, QOK.A(230936));
                this.cna.Click += new System.EventHandler(this.T);
                // 
                // cfb
                // 
                this.cfb.CanvasColor = System.Drawing.Color.Transparent;
                this.cfb.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(115022);
                resources.ApplyResources(this.cfb, QOK.A(82741));
                this.cfb.Name = QOK.A(82741);
                this.cfb.Style.BackColor = System.Drawing.Color.Transparent;
                this.cfb.Style.BackColor2 = System.Drawing.Color.Transparent;
                this.cfb.Style.BackColorGradientAngle = ROK.A(115026);
                this.cfb.Style.BorderBottomWidth = ROK.A(115030);
                this.cfb.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115034);
                this.cfb.Style.BorderLeftWidth = ROK.A(115038);
                this.cfb.Style.BorderRightWidth = ROK.A(115042);
                this.cfb.Style.BorderTopWidth = ROK.A(115046);
                this.cfb.Style.CornerDiameter = ROK.A(115050);
                this.cfb.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(115054);
                this.cfb.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115058);
                this.cfb.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)ROK.A(115062);
                // 
                // ckd
                // 
                this.ckd.CanvasColor = System.Drawing.SystemColors.Control;
                this.ckd.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)ROK.A(115066);
                this.ckd.Controls.Add(this.cfn);
                this.ckd.Controls.Add(this.cka);
                this.ckd.Controls.Add(this.ckb);
                resources.ApplyResources(this.ckd, QOK.A(83145));
                this.ckd.Name = QOK.A(83145);
                this.ckd.Style.Alignment = (System.Drawing.StringAlignment)ROK.A(115070);
                this.ckd.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115074);
                this.ckd.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115078);
                this.ckd.Style.Border = (DevComponents.DotNetBar.eBorderType)ROK.A(115082);
                this.ckd.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115086);
                this.ckd.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)ROK.A(115090);
                this.ckd.Style.GradientAngle = ROK.A(115094);
                // 
                // cdl
                // 
                this.cdl.ImageScalingSize = new System.Drawing.Size(ROK.A(115098), ROK.A(115102));
                this.cdl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cdk,
            this.cdj,
            this.cdi,
            this.cdh});
                this.cdl.Name = QOK.A(230997);
                resources.ApplyResources(this.cdl, QOK.A(230997));
                // 
                // cdk
                // 
                this.cdk.Name = QOK.A(231032);
                resources.ApplyResources(this.cdk, QOK.A(231032));
                this.cdk.Click += new System.EventHandler(this.G);
                // 
                // cdj
                // 
                this.cdj.Name = QOK.A(231073);
                resources.ApplyResources(this.cdj, QOK.A(231073));
                this.cdj.Click += new System.EventHandler(this.H);
                // 
                // cdi
                // 
                this.cdi.Name = QOK.A(231116);
                resources.ApplyResources(this.cdi, QOK.A(231116));
                this.cdi.Click += new System.EventHandler(this.I);
                // 
                // cdh
                // 
                this.cdh.Name = QOK.A(231161);
                resources.ApplyResources(this.cdh, QOK.A(231161));
                this.cdh.Click += new System.EventHandler(this.SB);
                // 
                // cfo
                // 
                this.cfo.AllowItemResize = ROK.A(115126) != 0;
                this.cfo.Control = null;
                this.cfo.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115130);
                this.cfo.Name = QOK.A(231208);
                // 
                // cju
                // 
                resources.ApplyResources(this.cju, QOK.A(133042));
                // 
                // cjt
                // 
                resources.ApplyResources(this.cjt, QOK.A(133021));
                // 
                // cfp
                // 
                this.cfp.AllowItemResize = ROK.A(115134) != 0;
                this.cfp.Control = null;
                this.cfp.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115138);
                this.cfp.Name = QOK.A(231251);
                // 
                // cgl
                // 
                this.cgl.AllowItemResize = ROK.A(115142) != 0;
                this.cgl.Control = null;
                this.cgl.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115146);
                this.cgl.Name = QOK.A(231294);
                // 
                // cgo
                // 
                this.cgo.AutoCollapseOnClick = ROK.A(115150) != 0;
                this.cgo.Name = QOK.A(231337);
                // 
                // cgj
                // 
                this.cgj.Name = QOK.A(231364);
                // 
                // cgi
                // 
                this.cgi.ImagePaddingHorizontal = ROK.A(115154);
                this.cgi.Name = QOK.A(231403);
                // 
                // cfl
                // 
                this.cfl.AllowItemResize = ROK.A(115158) != 0;
                this.cfl.Control = null;
                this.cfl.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115162);
                this.cfl.Name = QOK.A(231432);
                // 
                // cfa
                // 
                this.cfa.AllowItemResize = ROK.A(115166) != 0;
                this.cfa.Control = null;
                this.cfa.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115170);
                this.cfa.Name = QOK.A(231475);
                // 
                // cdm
                // 
                this.cdm.AllowItemResize = ROK.A(115174) != 0;
                this.cdm.Control = null;
                this.cdm.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115178);
                this.cdm.Name = QOK.A(231518);
                // 
                // cdo
                // 
                resources.ApplyResources(this.cdo, QOK.A(231563));
                // 
                // cdn
                // 
                resources.ApplyResources(this.cdn, QOK.A(231582));
                // 
                // cfd
                // 
                this.cfd.MinimumSize = new System.Drawing.Size(ROK.A(115182), ROK.A(115186));
                this.cfd.Name = QOK.A(231601);
                // 
                // cfc
                // 
                this.cfc.GlobalItem = ROK.A(115190) != 0;
                this.cfc.ImagePaddingHorizontal = ROK.A(115194);
                this.cfc.Name = QOK.A(231630);
                resources.ApplyResources(this.cfc, QOK.A(231630));
                // 
                // cfe
                // 
                this.cfe.AllowItemResize = ROK.A(115198) != 0;
                this.cfe.Control = null;
                this.cfe.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115202);
                this.cfe.Name = QOK.A(231653);
                // 
                // ceq
                // 
                this.ceq.AllowItemResize = ROK.A(115206) != 0;
                this.ceq.Control = null;
                this.ceq.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115210);
                this.ceq.Name = QOK.A(231696);
                // 
                // cec
                // 
                this.cec.AllowItemResize = ROK.A(115214) != 0;
                this.cec.Control = null;
                this.cec.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115218);
                this.cec.Name = QOK.A(231741);
                // 
                // ceb
                // 
                this.ceb.DropDownHeight = ROK.A(115222);
                this.ceb.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ROK.A(115226);
                this.ceb.ItemHeight = ROK.A(115230);
                this.ceb.Name = QOK.A(231786);
                // 
                // cea
                // 
                this.cea.AllowItemResize = ROK.A(115234) != 0;
                this.cea.Control = null;
                this.cea.MenuVisibility = (DevComponents.DotNetBar.eMenuVisibility)ROK.A(115238);
                this.cea.Name = QOK.A(231813);
                // 
                // cgk
                // 
                this.cgk.Image = ((System.Drawing.Image)(ToolbarImageResources.Cut));
                this.cgk.ImagePaddingHorizontal = ROK.A(115242);
                this.cgk.Name = QOK.A(231858);
                resources.ApplyResources(this.cgk, QOK.A(231858));
                // 
                // cgh
                // 
                this.cgh.Image = ((System.Drawing.Image)(ToolbarImageResources.Cut));
                this.cgh.ImagePaddingHorizontal = ROK.A(115246);
                this.cgh.Name = QOK.A(231881);
                resources.ApplyResources(this.cgh, QOK.A(231881));
                // 
                // cnb
                // 
                this.cnb.AutoExpandOnClick = ROK.A(115250) != 0;
                this.cnb.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cnb.ImagePaddingHorizontal = ROK.A(115254);
                this.cnb.Name = QOK.A(132998);
                this.cnb.SplitButton = ROK.A(115258) != 0;
                this.cnb.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cnc,
            this.cnd,
            this.cne,
            this.cnf});
                // 
                // cnc
                // 
                this.cnc.Image = ((System.Drawing.Image)(QMJ.OutlineOnly));
                this.cnc.ImagePaddingHorizontal = ROK.A(115282);
                this.cnc.Name = QOK.A(231896);
                // 
                // cnd
                // 
                this.cnd.Image = ((System.Drawing.Image)(QMJ.OutlineBeforeHatch));
                this.cnd.ImagePaddingHorizontal = ROK.A(115286);
                this.cnd.Name = QOK.A(231919);
                // 
                // cne
                // 
                this.cne.Image = ((System.Drawing.Image)(QMJ.HatchBeforeOutline));
                this.cne.ImagePaddingHorizontal = ROK.A(115290);
                this.cne.Name = QOK.A(231942);
                // 
                // cnf
                // 
                this.cnf.Image = ((System.Drawing.Image)(QMJ.HatchOnly));
                this.cnf.ImagePaddingHorizontal = ROK.A(115294);
                this.cnf.Name = QOK.A(231965);
                // 
                // cgm
                // 
                this.cgm.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(115298);
                this.cgm.AutoCheckOnClick = ROK.A(115302) != 0;
                this.cgm.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(115306);
                this.cgm.CheckOnClick = ROK.A(115310) != 0;
                this.cgm.FocusCuesEnabled = ROK.A(115314) != 0;
                this.cgm.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(115318);
                resources.ApplyResources(this.cgm, QOK.A(231988));
                this.cgm.Name = QOK.A(231988);
                // 
                // cgn
                // 
                this.cgn.AccessibleRole = (System.Windows.Forms.AccessibleRole)ROK.A(115322);
                this.cgn.AutoCheckOnClick = ROK.A(115326) != 0;
                this.cgn.BackgroundStyle = (System.Windows.Forms.CheckState)ROK.A(115330);
                this.cgn.CheckOnClick = ROK.A(115334) != 0;
                this.cgn.FocusCuesEnabled = ROK.A(115338) != 0;
                this.cgn.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ROK.A(115342);
                resources.ApplyResources(this.cgn, QOK.A(232021));
                this.cgn.Name = QOK.A(232021);
                // 
                // VEK
                // 
                resources.ApplyResources(this, QOK.A(133482));
                this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ROK.A(115346);
                this.CancelButton = this.ckb;
                this.ControlBox = ROK.A(115350) != 0;
                this.Controls.Add(this.ckd);
                this.Controls.Add(this.cfm);
                this.Controls.Add(this.cff);
                this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ROK.A(115354);
                this.KeyPreview = ROK.A(115358) != 0;
                this.MaximizeBox = ROK.A(115362) != 0;
                this.MinimizeBox = ROK.A(115366) != 0;
                this.Name = QOK.A(232054);
                this.ShowIcon = ROK.A(115370) != 0;
                this.ShowInTaskbar = ROK.A(115374) != 0;
                this.Shown += new System.EventHandler(this.QB);
                ((System.ComponentModel.ISupportInitialize)(this.cgu)).EndInit();
                this.cgu.ResumeLayout(ROK.A(115378) != 0);
                this.cjf.ResumeLayout(ROK.A(115382) != 0);
                this.ckr.ResumeLayout(ROK.A(115386) != 0);
                this.cef.ResumeLayout(ROK.A(115390) != 0);
                ((System.ComponentModel.ISupportInitialize)(this.cdz)).EndInit();
                this.cgy.ResumeLayout(ROK.A(115394) != 0);
                this.cja.ResumeLayout(ROK.A(115398) != 0);
                this.cja.PerformLayout();
                this.cgz.ResumeLayout(ROK.A(115402) != 0);
                this.cgz.PerformLayout();
                this.cje.ResumeLayout(ROK.A(115406) != 0);
                this.cje.PerformLayout();
                this.cha.ResumeLayout(ROK.A(115410) != 0);
                this.cha.PerformLayout();
                this.cku.ResumeLayout(ROK.A(115414) != 0);
                this.ckw.ResumeLayout(ROK.A(115418) != 0);
                this.ckx.ResumeLayout(ROK.A(115422) != 0);
                this.ckx.PerformLayout();
                this.cjq.ResumeLayout(ROK.A(115426) != 0);
                this.cee.ResumeLayout(ROK.A(115430) != 0);
                this.cng.ResumeLayout(ROK.A(115434) != 0);
                this.cgq.ResumeLayout(ROK.A(115438) != 0);
                this.cgq.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cjl)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.cjk)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.cjj)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.cji)).EndInit();
                this.cgx.ResumeLayout(ROK.A(115442) != 0);
                this.cgx.PerformLayout();
                this.cgw.ResumeLayout(ROK.A(115446) != 0);
                this.ckg.ResumeLayout(ROK.A(115450) != 0);
                this.cki.ResumeLayout(ROK.A(115454) != 0);
                this.cki.PerformLayout();
                this.ckt.ResumeLayout(ROK.A(115458) != 0);
                this.ckt.PerformLayout();
                this.cjs.ResumeLayout(ROK.A(115462) != 0);
                this.ceg.ResumeLayout(ROK.A(115466) != 0);
                ((System.ComponentModel.ISupportInitialize)(this.cfs)).EndInit();
                this.cfs.ResumeLayout(ROK.A(115470) != 0);
                this.cfq.ResumeLayout(ROK.A(115474) != 0);
                this.clq.ResumeLayout(ROK.A(115478) != 0);
                this.clq.PerformLayout();
                this.cgp.ResumeLayout(ROK.A(115482) != 0);
                this.cgp.PerformLayout();
                this.cfn.ResumeLayout(ROK.A(115486) != 0);
                ((System.ComponentModel.ISupportInitialize)(this.cff)).EndInit();
                this.cff.ResumeLayout(ROK.A(115490) != 0);
                this.cey.ResumeLayout(ROK.A(115494) != 0);
                ((System.ComponentModel.ISupportInitialize)(this.cfm)).EndInit();
                this.cfm.ResumeLayout(ROK.A(115498) != 0);
                this.cfm.PerformLayout();
                this.cev.ResumeLayout(ROK.A(115502) != 0);
                this.cev.PerformLayout();
                this.ceu.ResumeLayout(ROK.A(115506) != 0);
                this.ceo.ResumeLayout(ROK.A(115510) != 0);
                this.cet.ResumeLayout(ROK.A(115514) != 0);
                this.ckd.ResumeLayout(ROK.A(115518) != 0);
                this.cdl.ResumeLayout(ROK.A(115522) != 0);
                this.ResumeLayout(ROK.A(115526) != 0);
            } catch (System.Exception ex) {
                QPK.D(ex, this, resources);
                throw;
            }
        }

        private System.ComponentModel.Container cdg;
        private System.Windows.Forms.Timer cjv;
        private System.Windows.Forms.ImageList cjw;
        private System.Windows.Forms.ImageList cjx;
        private System.Windows.Forms.ToolTip cjz;
        private Ixtador.Forms.NumericTextBox cic;
        private Ixtador.Forms.NumericTextBox cid;
        private Ixtador.Forms.NumericTextBox cif;
        private Ixtador.Forms.NumericTextBox cie;
        private DevComponents.DotNetBar.ButtonX chr;
        private DevComponents.DotNetBar.ButtonX cht;
        private DevComponents.DotNetBar.ButtonX chu;
        private DevComponents.DotNetBar.ButtonX chq;
        private DevComponents.DotNetBar.ButtonX chv;
        private DevComponents.DotNetBar.ButtonX chw;
        private DevComponents.DotNetBar.ButtonX chx;
        private DevComponents.DotNetBar.ButtonX chy;
        private DevComponents.DotNetBar.ButtonX chs;
        private DevComponents.DotNetBar.ButtonX cnh;
        private DevComponents.DotNetBar.ButtonX cni;
        private DevComponents.DotNetBar.ButtonX cnj;
        private Ixtador.Forms.NumericTextBox cfz;
        private DevComponents.DotNetBar.ButtonX cka;
        private DevComponents.DotNetBar.ButtonX ckb;
        private Ixtador.Forms.IxtadorRichTextBox cjy;
        private DevComponents.DotNetBar.TabControl cgu;
        private DevComponents.DotNetBar.TabControlPanel cjf;
        private DevComponents.DotNetBar.PanelEx ckr;
        private DevComponents.DotNetBar.PanelControl cef;
        private System.Windows.Forms.TreeView cig;
        private DevComponents.DotNetBar.Bar cdz;
        private DevComponents.DotNetBar.LabelItem ced;
        private DevComponents.DotNetBar.ButtonItem cdu;
        private DevComponents.DotNetBar.ButtonItem cdv;
        private DevComponents.DotNetBar.ButtonItem cdw;
        private DevComponents.DotNetBar.ButtonItem cdx;
        private DevComponents.DotNetBar.ButtonItem cdy;
        private DevComponents.DotNetBar.ButtonItem cdt;
        private DevComponents.DotNetBar.Controls.GroupPanel cgy;
        private DevComponents.DotNetBar.PanelControl cja;
        private DevComponents.DotNetBar.Controls.CheckBoxX cnm;
        private Ixtador.Forms.NumericTextBox cme;
        private DevComponents.DotNetBar.LabelX cmf;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chk;
        private DevComponents.DotNetBar.LabelX ciz;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chl;
        private Ixtador.Forms.NumericTextBox ciy;
        private DevComponents.DotNetBar.LabelX cix;
        private DevComponents.DotNetBar.LabelX ciw;
        private DevComponents.DotNetBar.PanelControl cgz;
        private Ixtador.Forms.NumericTextBox cmk;
        private DevComponents.DotNetBar.LabelX cml;
        private Ixtador.Forms.NumericTextBox cmm;
        private DevComponents.DotNetBar.LabelX cmn;
        private Ixtador.Forms.NumericTextBox cmo;
        private DevComponents.DotNetBar.LabelX cmp;
        private DevComponents.DotNetBar.Controls.CheckBoxX cmq;
        private Ixtador.Forms.NumericTextBox cmc;
        private DevComponents.DotNetBar.LabelX cmd;
        private DevComponents.DotNetBar.Controls.CheckBoxX chi;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cdp;
        private Ixtador.Forms.NumericTextBox cdq;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cdr;
        private DevComponents.DotNetBar.LabelX cio;
        private DevComponents.DotNetBar.LabelX cin;
        private DevComponents.DotNetBar.LabelX cim;
        private DevComponents.DotNetBar.LabelX cil;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chb;
        private Ixtador.Forms.NumericTextBox cds;
        private Ixtador.Forms.NumericTextBox chd;
        private Ixtador.Forms.NumericTextBox che;
        private Ixtador.Forms.NumericTextBox chf;
        private DevComponents.DotNetBar.LabelX cik;
        private DevComponents.DotNetBar.LabelX cij;
        private DevComponents.DotNetBar.LabelX cii;
        private DevComponents.DotNetBar.LabelX cih;
        private DevComponents.DotNetBar.PanelControl cje;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chj;
        private DevComponents.DotNetBar.LabelX cmg;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chn;
        private DevComponents.DotNetBar.LabelX cjd;
        private Ixtador.Forms.NumericTextBox cmh;
        private DevComponents.DotNetBar.LabelX cjc;
        private DevComponents.DotNetBar.LabelX cjb;
        private Ixtador.Forms.NumericTextBox chp;
        private DevComponents.DotNetBar.PanelControl cha;
        private DevComponents.DotNetBar.LabelX cma;
        private Ixtador.Forms.NumericTextBox cmb;
        private DevComponents.DotNetBar.LabelX civ;
        private Ixtador.Forms.NumericTextBox cho;
        private DevComponents.DotNetBar.LabelX ciu;
        private Ixtador.Forms.NumericTextBox chg;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chm;
        private DevComponents.DotNetBar.LabelX cit;
        private Ixtador.Forms.NumericTextBox chc;
        private DevComponents.DotNetBar.LabelX ciq;
        private DevComponents.DotNetBar.LabelX cip;
        private Ixtador.Forms.NumericTextBox chh;
        private DevComponents.DotNetBar.LabelX cis;
        private Ixtador.Forms.NumericTextBox cir;
        private DevComponents.DotNetBar.TabItem cgt;
        private DevComponents.DotNetBar.TabControlPanel cku;
        private DevComponents.DotNetBar.PanelEx ckw;
        private DevComponents.DotNetBar.Controls.GroupPanel ckx;
        private DevComponents.DotNetBar.Controls.CheckBoxX cnk;
        private DevComponents.DotNetBar.LabelX cnl;
        private Ixtador.Forms.NumericTextBox cky;
        private DevComponents.DotNetBar.LabelX ckz;
        private DevComponents.DotNetBar.Controls.CheckBoxX cla;
        private Ixtador.Forms.NumericTextBox clb;
        private DevComponents.DotNetBar.LabelX clc;
        private DevComponents.DotNetBar.LabelX cld;
        private DevComponents.DotNetBar.LabelX cle;
        private DevComponents.DotNetBar.LabelX clf;
        private Ixtador.Forms.NumericTextBox clg;
        private DevComponents.DotNetBar.LabelX clh;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cli;
        private DevComponents.Editors.ComboItem clj;
        private DevComponents.Editors.ComboItem clk;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cll;
        private DevComponents.Editors.ComboItem clm;
        private DevComponents.Editors.ComboItem cln;
        private DevComponents.Editors.ComboItem clo;
        private DevComponents.Editors.ComboItem clp;
        private DevComponents.DotNetBar.TabItem ckv;
        private DevComponents.DotNetBar.TabControlPanel cjq;
        private DevComponents.DotNetBar.PanelControl cee;
        private DevComponents.DotNetBar.Controls.GroupPanel cng;
        private DevComponents.DotNetBar.Controls.GroupPanel cgq;
        private DevComponents.DotNetBar.LabelX cjo;
        private DevComponents.DotNetBar.LabelX cjp;
        private DevComponents.DotNetBar.LabelX cjn;
        private DevComponents.DotNetBar.LabelX cjm;
        private System.Windows.Forms.PictureBox cjl;
        private System.Windows.Forms.PictureBox cjk;
        private DevComponents.DotNetBar.LabelX cjg;
        private System.Windows.Forms.PictureBox cjj;
        private DevComponents.DotNetBar.LabelX cjh;
        private System.Windows.Forms.PictureBox cji;
        private DevComponents.DotNetBar.Controls.GroupPanel cgx;
        private DevComponents.DotNetBar.Controls.CheckBoxX cia;
        private DevComponents.DotNetBar.Controls.CheckBoxX cib;
        private DevComponents.DotNetBar.Controls.ComboBoxEx chz;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cgv;
        private DevComponents.DotNetBar.Controls.GroupPanel cgw;
        private DevComponents.DotNetBar.TabItem cgs;
        private DevComponents.DotNetBar.TabControlPanel ckg;
        private DevComponents.DotNetBar.PanelEx cki;
        private System.Windows.Forms.Panel ckt;
        private Ixtador.Forms.NumericTextBox cmi;
        private DevComponents.DotNetBar.LabelX cmj;
        private Ixtador.Forms.NumericTextBox ckj;
        private DevComponents.DotNetBar.LabelX ckp;
        private DevComponents.DotNetBar.LabelX ckk;
        private DevComponents.DotNetBar.LabelX cko;
        private DevComponents.DotNetBar.Controls.ComboBoxEx ckl;
        private Ixtador.Forms.NumericTextBox ckm;
        private DevComponents.DotNetBar.Controls.ComboBoxEx ckn;
        private DevComponents.DotNetBar.LabelX ckq;
        private DevComponents.DotNetBar.TabItem ckh;
        private DevComponents.DotNetBar.TabControlPanel cjs;
        private DevComponents.DotNetBar.PanelControl ceg;
        private DevComponents.DotNetBar.TabControl cfs;
        private DevComponents.DotNetBar.TabControlPanel cfq;
        private DevComponents.DotNetBar.PanelEx clq;
        private JMJ ckc;
        private DevComponents.DotNetBar.Controls.TextBoxX cke;
        private DevComponents.DotNetBar.LabelX ckf;
        private DevComponents.DotNetBar.TabItem cfr;
        private DevComponents.DotNetBar.Controls.GroupPanel cgp;
        private DevComponents.DotNetBar.ButtonX clz;
        private DevComponents.DotNetBar.Controls.CheckBoxX clv;
        private DevComponents.DotNetBar.ButtonX clt;
        private DevComponents.DotNetBar.ButtonX clu;
        private DevComponents.DotNetBar.Controls.ComboBoxEx clr;
        private DevComponents.DotNetBar.LabelX cls;
        private DevComponents.DotNetBar.Controls.TextBoxX cjr;
        private DevComponents.DotNetBar.LabelX cft;
        private DevComponents.DotNetBar.TabItem cgr;
        private DevComponents.DotNetBar.PanelControl cfn;
        private DevComponents.DotNetBar.Bar cff;
        private System.Windows.Forms.Panel cey;
        private RFK cfg;
        private RFK cfh;
        private RFK cfi;
        private RFK cfj;
        private System.Windows.Forms.Panel cex;
        private RFK cfk;
        private DevComponents.DotNetBar.CheckBoxItem cem;
        private DevComponents.DotNetBar.ControlContainerItem cew;
        private DevComponents.DotNetBar.CheckBoxItem clw;
        private DevComponents.DotNetBar.ControlContainerItem clx;
        private DevComponents.DotNetBar.CheckBoxItem cly;
        private DevComponents.DotNetBar.LabelItem cek;
        private DevComponents.DotNetBar.ControlContainerItem cep;
        private DevComponents.DotNetBar.ButtonItem cmr;
        private DevComponents.DotNetBar.ButtonItem cms;
        private DevComponents.DotNetBar.ButtonItem cmt;
        private DevComponents.DotNetBar.ButtonItem cmu;
        private DevComponents.DotNetBar.ButtonItem cmv;
        private DevComponents.DotNetBar.ComboBoxItem cga;
        private DevComponents.DotNetBar.ControlContainerItem cel;
        private DevComponents.DotNetBar.Bar cfm;
        private System.Windows.Forms.Panel cev;
        private System.Windows.Forms.Panel ceu;
        private RFK cgc;
        private RFK cgd;
        private RFK cfu;
        private System.Windows.Forms.Panel ceo;
        private RFK cgf;
        private RFK cge;
        private RFK cgb;
        private System.Windows.Forms.Panel cet;
        private RFK cfy;
        private RFK cfw;
        private RFK cfx;
        private RFK cfv;
        private DevComponents.DotNetBar.ControlContainerItem cks;
        private DevComponents.DotNetBar.LabelItem cgg;
        private DevComponents.DotNetBar.ControlContainerItem cez;
        private DevComponents.DotNetBar.LabelItem cej;
        private DevComponents.DotNetBar.ControlContainerItem ces;
        private DevComponents.DotNetBar.LabelItem cei;
        private DevComponents.DotNetBar.ControlContainerItem cer;
        private DevComponents.DotNetBar.LabelItem ceh;
        private DevComponents.DotNetBar.ControlContainerItem cen;
        private ScanMaster.CadForms.ThreeStateButtonItem cmw;
        private DevComponents.DotNetBar.ButtonItem cmx;
        private DevComponents.DotNetBar.ButtonItem cmy;
        private DevComponents.DotNetBar.ButtonItem cmz;
        private DevComponents.DotNetBar.ButtonItem cna;
        private DevComponents.DotNetBar.Controls.GroupPanel cfb;
        private DevComponents.DotNetBar.PanelEx ckd;
        private System.Windows.Forms.ContextMenuStrip cdl;
        private System.Windows.Forms.ToolStripMenuItem cdk;
        private System.Windows.Forms.ToolStripMenuItem cdj;
        private System.Windows.Forms.ToolStripMenuItem cdi;
        private System.Windows.Forms.ToolStripMenuItem cdh;
        private DevComponents.DotNetBar.ControlContainerItem cfo;
        private DevComponents.Editors.ComboItem cju;
        private DevComponents.Editors.ComboItem cjt;
        private DevComponents.DotNetBar.ControlContainerItem cfp;
        private DevComponents.DotNetBar.ControlContainerItem cgl;
        private DevComponents.DotNetBar.CheckBoxItem cgo;
        private DevComponents.DotNetBar.RibbonTabItemGroup cgj;
        private DevComponents.DotNetBar.RibbonTabItem cgi;
        private DevComponents.DotNetBar.ControlContainerItem cfl;
        private DevComponents.DotNetBar.ControlContainerItem cfa;
        private DevComponents.DotNetBar.ControlContainerItem cdm;
        private DevComponents.Editors.ComboItem cdo;
        private DevComponents.Editors.ComboItem cdn;
        private DevComponents.DotNetBar.ItemContainer cfd;
        private DevComponents.DotNetBar.ButtonItem cfc;
        private DevComponents.DotNetBar.ControlContainerItem cfe;
        private DevComponents.DotNetBar.ControlContainerItem ceq;
        private DevComponents.DotNetBar.ControlContainerItem cec;
        private DevComponents.DotNetBar.ComboBoxItem ceb;
        private DevComponents.DotNetBar.ControlContainerItem cea;
        private DevComponents.DotNetBar.ButtonItem cgk;
        private DevComponents.DotNetBar.ButtonItem cgh;
        private DevComponents.DotNetBar.ButtonItem cnb;
        private DevComponents.DotNetBar.ButtonItem cnc;
        private DevComponents.DotNetBar.ButtonItem cnd;
        private DevComponents.DotNetBar.ButtonItem cne;
        private DevComponents.DotNetBar.ButtonItem cnf;
        private RFK cgm;
        private RFK cgn;
    }
}
