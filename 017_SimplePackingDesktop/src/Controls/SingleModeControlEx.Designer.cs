using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melvania.Logs;
using Common;
using DevExpress.DataProcessing.InMemoryDataProcessor;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using HonestSign;
using HonestSign.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;

namespace SimplePackingDesktop.Controls;

public partial class SingleModeControlEx : XtraUserControl, IHonestSignControl
{
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
		this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
		this.lcProject = new DevExpress.XtraEditors.LabelControl();
		this.lcDateTime = new DevExpress.XtraEditors.LabelControl();
		this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
		this.cbProductType = new DevExpress.XtraEditors.ComboBoxEdit();
		this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnProductLeft = new DevExpress.XtraEditors.SimpleButton();
		this.cbProducts = new DevExpress.XtraEditors.ComboBoxEdit();
		this.sbttnProductRight = new DevExpress.XtraEditors.SimpleButton();
		this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
		this.cbTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
		this.simpleButton6 = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnOperatorLeft = new DevExpress.XtraEditors.SimpleButton();
		this.cbOperators = new DevExpress.XtraEditors.ComboBoxEdit();
		this.sbttnOperatorRight = new DevExpress.XtraEditors.SimpleButton();
		this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
		this.layoutControl9 = new DevExpress.XtraLayout.LayoutControl();
		this.layoutControlGroup_WeightInfo = new DevExpress.XtraLayout.LayoutControlGroup();
		this.lcWeightNet = new DevExpress.XtraEditors.LabelControl();
		this.lcWeightGross = new DevExpress.XtraEditors.LabelControl();
		this.lcTare = new DevExpress.XtraEditors.LabelControl();
		this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem_Tara = new DevExpress.XtraLayout.LayoutControlItem();
		this.lblPortionCount = new DevExpress.XtraEditors.LabelControl();
		this.lblBoxInfo_WeightNet = new DevExpress.XtraEditors.LabelControl();
		this.lblBoxInfo_WeightGross = new DevExpress.XtraEditors.LabelControl();
		this.lblBoxInfo_Done = new DevExpress.XtraEditors.LabelControl();
		this.lblBoxInfo_Required = new DevExpress.XtraEditors.LabelControl();
		this.lblBoxInfo_Remains = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_BoxCount = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_WeightNet = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_WeightGross = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_Done = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_Required = new DevExpress.XtraEditors.LabelControl();
		this.lblPalletInfo_Remains = new DevExpress.XtraEditors.LabelControl();
		this.lblTotalInfo_WeightNet = new DevExpress.XtraEditors.LabelControl();
		this.lblTotalInfo_WeightGross = new DevExpress.XtraEditors.LabelControl();
		this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
		this.imageSlider1 = new DevExpress.XtraEditors.Controls.ImageSlider();
		this.sbttnPortion = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnBox = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnPallet = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnCancel = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnRepeate = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnVariablesAndCounters = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnWorkStatus = new DevExpress.XtraEditors.SimpleButton();
		this.sbttnPause = new DevExpress.XtraEditors.SimpleButton();
		this.checkButton_PrintOnPortion = new DevExpress.XtraEditors.CheckButton();
		this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem38 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem39 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem40 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem41 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem42 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem43 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem44 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem45 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlGroup16 = new DevExpress.XtraLayout.LayoutControlGroup();
		this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
		this.layoutControlGroup_Box = new DevExpress.XtraLayout.LayoutControlGroup();
		this.layoutControlGroup13 = new DevExpress.XtraLayout.LayoutControlGroup();
		this.layoutControlGroup14 = new DevExpress.XtraLayout.LayoutControlGroup();
		this.timer = new System.Windows.Forms.Timer(this.components);
		((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
		this.layoutControl.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
		this.panelControl1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.layoutControl9)).BeginInit();
		this.layoutControl9.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
		this.groupControl5.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.imageSlider1)).BeginInit();
		this.SuspendLayout();
		// 
		// layoutControl
		// 
		this.layoutControl.Controls.Add(this.lcProject);
		this.layoutControl.Controls.Add(this.lcDateTime);
		this.layoutControl.Controls.Add(this.simpleButton3);
		this.layoutControl.Controls.Add(this.cbProductType);
		this.layoutControl.Controls.Add(this.simpleButton4);
		this.layoutControl.Controls.Add(this.sbttnProductLeft);
		this.layoutControl.Controls.Add(this.cbProducts);
		this.layoutControl.Controls.Add(this.sbttnProductRight);
		this.layoutControl.Controls.Add(this.simpleButton5);
		this.layoutControl.Controls.Add(this.cbTemplates);
		this.layoutControl.Controls.Add(this.simpleButton6);
		this.layoutControl.Controls.Add(this.sbttnOperatorLeft);
		this.layoutControl.Controls.Add(this.cbOperators);
		this.layoutControl.Controls.Add(this.sbttnOperatorRight);
		this.layoutControl.Controls.Add(this.panelControl1);
		this.layoutControl.Controls.Add(this.lblPortionCount);
		this.layoutControl.Controls.Add(this.lblBoxInfo_WeightNet);
		this.layoutControl.Controls.Add(this.lblBoxInfo_WeightGross);
		this.layoutControl.Controls.Add(this.lblBoxInfo_Done);
		this.layoutControl.Controls.Add(this.lblBoxInfo_Required);
		this.layoutControl.Controls.Add(this.lblBoxInfo_Remains);
		this.layoutControl.Controls.Add(this.lblPalletInfo_BoxCount);
		this.layoutControl.Controls.Add(this.lblPalletInfo_WeightNet);
		this.layoutControl.Controls.Add(this.lblPalletInfo_WeightGross);
		this.layoutControl.Controls.Add(this.lblPalletInfo_Done);
		this.layoutControl.Controls.Add(this.lblPalletInfo_Required);
		this.layoutControl.Controls.Add(this.lblPalletInfo_Remains);
		this.layoutControl.Controls.Add(this.lblTotalInfo_WeightNet);
		this.layoutControl.Controls.Add(this.lblTotalInfo_WeightGross);
		this.layoutControl.Controls.Add(this.groupControl5);
		this.layoutControl.Controls.Add(this.sbttnPortion);
		this.layoutControl.Controls.Add(this.sbttnBox);
		this.layoutControl.Controls.Add(this.sbttnPallet);
		this.layoutControl.Controls.Add(this.sbttnCancel);
		this.layoutControl.Controls.Add(this.sbttnRepeate);
		this.layoutControl.Controls.Add(this.sbttnVariablesAndCounters);
		this.layoutControl.Controls.Add(this.sbttnWorkStatus);
		this.layoutControl.Controls.Add(this.sbttnPause);
		this.layoutControl.Controls.Add(this.checkButton_PrintOnPortion);
		this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
		this.layoutControl.Location = new System.Drawing.Point(0, 0);
		this.layoutControl.Name = "layoutControl";
		this.layoutControl.Root = this.Root;
		this.layoutControl.Size = new System.Drawing.Size(1280, 730);
		this.layoutControl.TabIndex = 0;
		// 
		// lcProject
		// 
		this.lcProject.Appearance.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
		this.lcProject.Appearance.Options.UseFont = true;
		this.lcProject.Location = new System.Drawing.Point(10, 10);
		this.lcProject.Name = "lcProject";
		this.lcProject.Size = new System.Drawing.Size(600, 30);
		this.lcProject.StyleController = this.layoutControl;
		this.lcProject.Text = "Проект:";
		// 
		// lcDateTime
		// 
		this.lcDateTime.Appearance.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
		this.lcDateTime.Appearance.Options.UseFont = true;
		this.lcDateTime.Location = new System.Drawing.Point(1000, 10);
		this.lcDateTime.Name = "lcDateTime";
		this.lcDateTime.Size = new System.Drawing.Size(270, 30);
		this.lcDateTime.StyleController = this.layoutControl;
		this.lcDateTime.Text = "--.--.---- --:--:--";
		// 
		// simpleButton3
		// 
		this.simpleButton3.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.simpleButton3.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
		this.simpleButton3.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.simpleButton3.Location = new System.Drawing.Point(170, 50);
		this.simpleButton3.Name = "simpleButton3";
		this.simpleButton3.Size = new System.Drawing.Size(50, 40);
		this.simpleButton3.StyleController = this.layoutControl;
		this.simpleButton3.Click += new System.EventHandler(this.simpleButton1_Click);
		// 
		// simpleButton4
		// 
		this.simpleButton4.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.simpleButton4.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
		this.simpleButton4.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.simpleButton4.Location = new System.Drawing.Point(510, 50);
		this.simpleButton4.Name = "simpleButton4";
		this.simpleButton4.Size = new System.Drawing.Size(50, 40);
		this.simpleButton4.StyleController = this.layoutControl;
		this.simpleButton4.Click += new System.EventHandler(this.simpleButton2_Click);
		// 
		// cbProductType
		// 
		this.cbProductType.Font = new System.Drawing.Font("Tahoma", 14F);
		this.cbProductType.Location = new System.Drawing.Point(225, 55);
		this.cbProductType.Name = "cbProductType";
		this.cbProductType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		this.cbProductType.Size = new System.Drawing.Size(280, 30);
		this.cbProductType.StyleController = this.layoutControl;
		this.cbProductType.SelectedIndexChanged += new System.EventHandler(this.cbProductType_SelectedIndexChanged);
		// 
		// sbttnProductLeft
		// 
		this.sbttnProductLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.sbttnProductLeft.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
		this.sbttnProductLeft.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnProductLeft.Location = new System.Drawing.Point(170, 95);
		this.sbttnProductLeft.Name = "sbttnProductLeft";
		this.sbttnProductLeft.Size = new System.Drawing.Size(50, 40);
		this.sbttnProductLeft.StyleController = this.layoutControl;
		this.sbttnProductLeft.Click += new System.EventHandler(this.sbttnProductLeft_Click);
		// 
		// sbttnProductRight
		// 
		this.sbttnProductRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.sbttnProductRight.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
		this.sbttnProductRight.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnProductRight.Location = new System.Drawing.Point(510, 95);
		this.sbttnProductRight.Name = "sbttnProductRight";
		this.sbttnProductRight.Size = new System.Drawing.Size(50, 40);
		this.sbttnProductRight.StyleController = this.layoutControl;
		this.sbttnProductRight.Click += new System.EventHandler(this.sbttnProductRight_Click);
		// 
		// cbProducts
		// 
		this.cbProducts.Font = new System.Drawing.Font("Tahoma", 14F);
		this.cbProducts.Location = new System.Drawing.Point(225, 100);
		this.cbProducts.Name = "cbProducts";
		this.cbProducts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		this.cbProducts.Size = new System.Drawing.Size(280, 30);
		this.cbProducts.StyleController = this.layoutControl;
		this.cbProducts.SelectedIndexChanged += new System.EventHandler(this.cbProducts_SelectedIndexChanged);
		// 
		// simpleButton5
		// 
		this.simpleButton5.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.simpleButton5.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
		this.simpleButton5.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.simpleButton5.Location = new System.Drawing.Point(170, 140);
		this.simpleButton5.Name = "simpleButton5";
		this.simpleButton5.Size = new System.Drawing.Size(50, 40);
		this.simpleButton5.StyleController = this.layoutControl;
		this.simpleButton5.Click += new System.EventHandler(this.simpleButton5_Click);
		// 
		// simpleButton6
		// 
		this.simpleButton6.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.simpleButton6.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
		this.simpleButton6.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.simpleButton6.Location = new System.Drawing.Point(510, 140);
		this.simpleButton6.Name = "simpleButton6";
		this.simpleButton6.Size = new System.Drawing.Size(50, 40);
		this.simpleButton6.StyleController = this.layoutControl;
		this.simpleButton6.Click += new System.EventHandler(this.simpleButton6_Click);
		// 
		// cbTemplates
		// 
		this.cbTemplates.Font = new System.Drawing.Font("Tahoma", 14F);
		this.cbTemplates.Location = new System.Drawing.Point(225, 145);
		this.cbTemplates.Name = "cbTemplates";
		this.cbTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		this.cbTemplates.Size = new System.Drawing.Size(280, 30);
		this.cbTemplates.StyleController = this.layoutControl;
		// 
		// sbttnOperatorLeft
		// 
		this.sbttnOperatorLeft.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.sbttnOperatorLeft.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
		this.sbttnOperatorLeft.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnOperatorLeft.Location = new System.Drawing.Point(170, 185);
		this.sbttnOperatorLeft.Name = "sbttnOperatorLeft";
		this.sbttnOperatorLeft.Size = new System.Drawing.Size(50, 40);
		this.sbttnOperatorLeft.StyleController = this.layoutControl;
		this.sbttnOperatorLeft.Click += new System.EventHandler(this.sbttnOperatorLeft_Click);
		// 
		// sbttnOperatorRight
		// 
		this.sbttnOperatorRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
		this.sbttnOperatorRight.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
		this.sbttnOperatorRight.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnOperatorRight.Location = new System.Drawing.Point(510, 185);
		this.sbttnOperatorRight.Name = "sbttnOperatorRight";
		this.sbttnOperatorRight.Size = new System.Drawing.Size(50, 40);
		this.sbttnOperatorRight.StyleController = this.layoutControl;
		this.sbttnOperatorRight.Click += new System.EventHandler(this.sbttnOperatorRight_Click);
		// 
		// cbOperators
		// 
		this.cbOperators.Font = new System.Drawing.Font("Tahoma", 14F);
		this.cbOperators.Location = new System.Drawing.Point(225, 190);
		this.cbOperators.Name = "cbOperators";
		this.cbOperators.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
		this.cbOperators.Size = new System.Drawing.Size(280, 30);
		this.cbOperators.StyleController = this.layoutControl;
		this.cbOperators.SelectedIndexChanged += new System.EventHandler(this.cbOperators_SelectedIndexChanged);
		// 
		// panelControl1
		// 
		this.panelControl1.Controls.Add(this.layoutControl9);
		this.panelControl1.Location = new System.Drawing.Point(10, 240);
		this.panelControl1.Name = "panelControl1";
		this.panelControl1.Size = new System.Drawing.Size(550, 230);
		// 
		// layoutControl9
		// 
		this.layoutControl9.Controls.Add(this.lcWeightNet);
		this.layoutControl9.Controls.Add(this.lcWeightGross);
		this.layoutControl9.Controls.Add(this.lcTare);
		this.layoutControl9.Dock = System.Windows.Forms.DockStyle.Fill;
		this.layoutControl9.Location = new System.Drawing.Point(0, 0);
		this.layoutControl9.Name = "layoutControl9";
		this.layoutControl9.Root = this.layoutControlGroup_WeightInfo;
		this.layoutControl9.Size = new System.Drawing.Size(550, 230);
		// 
		// lcWeightNet
		// 
		this.lcWeightNet.Appearance.Font = new System.Drawing.Font("Tahoma", 48F, System.Drawing.FontStyle.Bold);
		this.lcWeightNet.Appearance.Options.UseFont = true;
		this.lcWeightNet.Location = new System.Drawing.Point(150, 10);
		this.lcWeightNet.Name = "lcWeightNet";
		this.lcWeightNet.Size = new System.Drawing.Size(390, 90);
		this.lcWeightNet.StyleController = this.layoutControl9;
		this.lcWeightNet.Text = "---";
		// 
		// lcWeightGross
		// 
		this.lcWeightGross.Appearance.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
		this.lcWeightGross.Appearance.Options.UseFont = true;
		this.lcWeightGross.Location = new System.Drawing.Point(150, 110);
		this.lcWeightGross.Name = "lcWeightGross";
		this.lcWeightGross.Size = new System.Drawing.Size(390, 50);
		this.lcWeightGross.StyleController = this.layoutControl9;
		this.lcWeightGross.Text = "---";
		// 
		// lcTare
		// 
		this.lcTare.Appearance.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
		this.lcTare.Appearance.Options.UseFont = true;
		this.lcTare.Cursor = System.Windows.Forms.Cursors.Hand;
		this.lcTare.Location = new System.Drawing.Point(150, 170);
		this.lcTare.Name = "lcTare";
		this.lcTare.Size = new System.Drawing.Size(390, 50);
		this.lcTare.StyleController = this.layoutControl9;
		this.lcTare.Text = "---";
		this.lcTare.Click += new System.EventHandler(this.lcTare_Click);
		// 
		// layoutControlGroup_WeightInfo
		// 
		this.layoutControlGroup_WeightInfo.GroupBordersVisible = false;
		this.layoutControlGroup_WeightInfo.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem21,
		this.layoutControlItem22,
		this.layoutControlItem_Tara});
		this.layoutControlGroup_WeightInfo.Name = "layoutControlGroup_WeightInfo";
		this.layoutControlGroup_WeightInfo.Size = new System.Drawing.Size(550, 230);
		this.layoutControlGroup_WeightInfo.TextVisible = false;
		// 
		// layoutControlItem21
		// 
		this.layoutControlItem21.Control = this.lcWeightNet;
		this.layoutControlItem21.Name = "layoutControlItem21";
		this.layoutControlItem21.Text = "НЕТТО";
		this.layoutControlItem21.TextSize = new System.Drawing.Size(130, 20);
		// 
		// layoutControlItem22
		// 
		this.layoutControlItem22.Control = this.lcWeightGross;
		this.layoutControlItem22.Name = "layoutControlItem22";
		this.layoutControlItem22.Text = "БРУТТО";
		this.layoutControlItem22.TextSize = new System.Drawing.Size(130, 20);
		// 
		// layoutControlItem_Tara
		// 
		this.layoutControlItem_Tara.Control = this.lcTare;
		this.layoutControlItem_Tara.Name = "layoutControlItem_Tara";
		this.layoutControlItem_Tara.Text = "ТАРА";
		this.layoutControlItem_Tara.TextSize = new System.Drawing.Size(130, 20);
		// 
		// lblPortionCount
		// 
		this.lblPortionCount.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPortionCount.Appearance.Options.UseFont = true;
		this.lblPortionCount.Location = new System.Drawing.Point(770, 50);
		this.lblPortionCount.Name = "lblPortionCount";
		this.lblPortionCount.Size = new System.Drawing.Size(140, 25);
		this.lblPortionCount.StyleController = this.layoutControl;
		this.lblPortionCount.Text = "0";
		// 
		// lblBoxInfo_WeightNet
		// 
		this.lblBoxInfo_WeightNet.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblBoxInfo_WeightNet.Appearance.Options.UseFont = true;
		this.lblBoxInfo_WeightNet.Location = new System.Drawing.Point(770, 80);
		this.lblBoxInfo_WeightNet.Name = "lblBoxInfo_WeightNet";
		this.lblBoxInfo_WeightNet.Size = new System.Drawing.Size(140, 25);
		this.lblBoxInfo_WeightNet.StyleController = this.layoutControl;
		this.lblBoxInfo_WeightNet.Text = "0";
		// 
		// lblBoxInfo_WeightGross
		// 
		this.lblBoxInfo_WeightGross.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblBoxInfo_WeightGross.Appearance.Options.UseFont = true;
		this.lblBoxInfo_WeightGross.Location = new System.Drawing.Point(770, 110);
		this.lblBoxInfo_WeightGross.Name = "lblBoxInfo_WeightGross";
		this.lblBoxInfo_WeightGross.Size = new System.Drawing.Size(140, 25);
		this.lblBoxInfo_WeightGross.StyleController = this.layoutControl;
		this.lblBoxInfo_WeightGross.Text = "0";
		// 
		// lblBoxInfo_Done
		// 
		this.lblBoxInfo_Done.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblBoxInfo_Done.Appearance.Options.UseFont = true;
		this.lblBoxInfo_Done.Location = new System.Drawing.Point(770, 140);
		this.lblBoxInfo_Done.Name = "lblBoxInfo_Done";
		this.lblBoxInfo_Done.Size = new System.Drawing.Size(140, 25);
		this.lblBoxInfo_Done.StyleController = this.layoutControl;
		this.lblBoxInfo_Done.Text = "0";
		// 
		// lblBoxInfo_Required
		// 
		this.lblBoxInfo_Required.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblBoxInfo_Required.Appearance.Options.UseFont = true;
		this.lblBoxInfo_Required.Location = new System.Drawing.Point(770, 170);
		this.lblBoxInfo_Required.Name = "lblBoxInfo_Required";
		this.lblBoxInfo_Required.Size = new System.Drawing.Size(140, 25);
		this.lblBoxInfo_Required.StyleController = this.layoutControl;
		this.lblBoxInfo_Required.Text = "0";
		// 
		// lblBoxInfo_Remains
		// 
		this.lblBoxInfo_Remains.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblBoxInfo_Remains.Appearance.Options.UseFont = true;
		this.lblBoxInfo_Remains.Location = new System.Drawing.Point(770, 200);
		this.lblBoxInfo_Remains.Name = "lblBoxInfo_Remains";
		this.lblBoxInfo_Remains.Size = new System.Drawing.Size(140, 25);
		this.lblBoxInfo_Remains.StyleController = this.layoutControl;
		this.lblBoxInfo_Remains.Text = "0";
		// 
		// lblPalletInfo_BoxCount
		// 
		this.lblPalletInfo_BoxCount.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_BoxCount.Appearance.Options.UseFont = true;
		this.lblPalletInfo_BoxCount.Location = new System.Drawing.Point(770, 265);
		this.lblPalletInfo_BoxCount.Name = "lblPalletInfo_BoxCount";
		this.lblPalletInfo_BoxCount.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_BoxCount.StyleController = this.layoutControl;
		this.lblPalletInfo_BoxCount.Text = "0";
		// 
		// lblPalletInfo_WeightNet
		// 
		this.lblPalletInfo_WeightNet.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_WeightNet.Appearance.Options.UseFont = true;
		this.lblPalletInfo_WeightNet.Location = new System.Drawing.Point(770, 295);
		this.lblPalletInfo_WeightNet.Name = "lblPalletInfo_WeightNet";
		this.lblPalletInfo_WeightNet.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_WeightNet.StyleController = this.layoutControl;
		this.lblPalletInfo_WeightNet.Text = "0";
		// 
		// lblPalletInfo_WeightGross
		// 
		this.lblPalletInfo_WeightGross.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_WeightGross.Appearance.Options.UseFont = true;
		this.lblPalletInfo_WeightGross.Location = new System.Drawing.Point(770, 325);
		this.lblPalletInfo_WeightGross.Name = "lblPalletInfo_WeightGross";
		this.lblPalletInfo_WeightGross.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_WeightGross.StyleController = this.layoutControl;
		this.lblPalletInfo_WeightGross.Text = "0";
		// 
		// lblPalletInfo_Done
		// 
		this.lblPalletInfo_Done.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_Done.Appearance.Options.UseFont = true;
		this.lblPalletInfo_Done.Location = new System.Drawing.Point(770, 355);
		this.lblPalletInfo_Done.Name = "lblPalletInfo_Done";
		this.lblPalletInfo_Done.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_Done.StyleController = this.layoutControl;
		this.lblPalletInfo_Done.Text = "0";
		// 
		// lblPalletInfo_Required
		// 
		this.lblPalletInfo_Required.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_Required.Appearance.Options.UseFont = true;
		this.lblPalletInfo_Required.Location = new System.Drawing.Point(770, 385);
		this.lblPalletInfo_Required.Name = "lblPalletInfo_Required";
		this.lblPalletInfo_Required.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_Required.StyleController = this.layoutControl;
		this.lblPalletInfo_Required.Text = "0";
		// 
		// lblPalletInfo_Remains
		// 
		this.lblPalletInfo_Remains.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblPalletInfo_Remains.Appearance.Options.UseFont = true;
		this.lblPalletInfo_Remains.Location = new System.Drawing.Point(770, 415);
		this.lblPalletInfo_Remains.Name = "lblPalletInfo_Remains";
		this.lblPalletInfo_Remains.Size = new System.Drawing.Size(140, 25);
		this.lblPalletInfo_Remains.StyleController = this.layoutControl;
		this.lblPalletInfo_Remains.Text = "0";
		// 
		// lblTotalInfo_WeightNet
		// 
		this.lblTotalInfo_WeightNet.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblTotalInfo_WeightNet.Appearance.Options.UseFont = true;
		this.lblTotalInfo_WeightNet.Location = new System.Drawing.Point(770, 480);
		this.lblTotalInfo_WeightNet.Name = "lblTotalInfo_WeightNet";
		this.lblTotalInfo_WeightNet.Size = new System.Drawing.Size(140, 25);
		this.lblTotalInfo_WeightNet.StyleController = this.layoutControl;
		this.lblTotalInfo_WeightNet.Text = "0";
		// 
		// lblTotalInfo_WeightGross
		// 
		this.lblTotalInfo_WeightGross.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.lblTotalInfo_WeightGross.Appearance.Options.UseFont = true;
		this.lblTotalInfo_WeightGross.Location = new System.Drawing.Point(770, 510);
		this.lblTotalInfo_WeightGross.Name = "lblTotalInfo_WeightGross";
		this.lblTotalInfo_WeightGross.Size = new System.Drawing.Size(140, 25);
		this.lblTotalInfo_WeightGross.StyleController = this.layoutControl;
		this.lblTotalInfo_WeightGross.Text = "0";
		// 
		// groupControl5
		// 
		this.groupControl5.Controls.Add(this.imageSlider1);
		this.groupControl5.Location = new System.Drawing.Point(930, 50);
		this.groupControl5.Name = "groupControl5";
		this.groupControl5.Size = new System.Drawing.Size(340, 570);
		this.groupControl5.Text = "PLU / Этикетки";
		this.groupControl5.SizeChanged += new System.EventHandler(this.groupControl5_SizeChanged);
		// 
		// imageSlider1
		// 
		this.imageSlider1.Location = new System.Drawing.Point(5, 250);
		this.imageSlider1.Name = "imageSlider1";
		this.imageSlider1.Size = new System.Drawing.Size(330, 206);
		this.imageSlider1.DoubleClick += new System.EventHandler(this.imageSlider1_DoubleClick);
		// 
		// sbttnPortion
		// 
		this.sbttnPortion.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnPortion.Appearance.Options.UseFont = true;
		this.sbttnPortion.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
		this.sbttnPortion.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.print;
		this.sbttnPortion.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnPortion.Location = new System.Drawing.Point(10, 640);
		this.sbttnPortion.Name = "sbttnPortion";
		this.sbttnPortion.Size = new System.Drawing.Size(132, 80);
		this.sbttnPortion.StyleController = this.layoutControl;
		this.sbttnPortion.Text = "ПОРЦИЯ";
		this.sbttnPortion.Click += new System.EventHandler(this.sbttnPrint_Click);
		// 
		// sbttnBox
		// 
		this.sbttnBox.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnBox.Appearance.Options.UseFont = true;
		this.sbttnBox.Location = new System.Drawing.Point(150, 640);
		this.sbttnBox.Name = "sbttnBox";
		this.sbttnBox.Size = new System.Drawing.Size(132, 80);
		this.sbttnBox.StyleController = this.layoutControl;
		this.sbttnBox.Text = "ЯЩИК";
		this.sbttnBox.Click += new System.EventHandler(this.sbttnBox_Click);
		// 
		// sbttnPallet
		// 
		this.sbttnPallet.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnPallet.Appearance.Options.UseFont = true;
		this.sbttnPallet.Location = new System.Drawing.Point(290, 640);
		this.sbttnPallet.Name = "sbttnPallet";
		this.sbttnPallet.Size = new System.Drawing.Size(132, 80);
		this.sbttnPallet.StyleController = this.layoutControl;
		this.sbttnPallet.Text = "ПАЛЕТА";
		this.sbttnPallet.Click += new System.EventHandler(this.sbttnPallet_Click);
		// 
		// sbttnCancel
		// 
		this.sbttnCancel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnCancel.Appearance.Options.UseFont = true;
		this.sbttnCancel.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
		this.sbttnCancel.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
		this.sbttnCancel.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnCancel.Location = new System.Drawing.Point(430, 640);
		this.sbttnCancel.Name = "sbttnCancel";
		this.sbttnCancel.Size = new System.Drawing.Size(132, 80);
		this.sbttnCancel.StyleController = this.layoutControl;
		this.sbttnCancel.Text = "ОТМЕНА";
		this.sbttnCancel.Click += new System.EventHandler(this.sbttnCancel_Click);
		// 
		// sbttnRepeate
		// 
		this.sbttnRepeate.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnRepeate.Appearance.Options.UseFont = true;
		this.sbttnRepeate.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
		this.sbttnRepeate.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
		this.sbttnRepeate.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnRepeate.Location = new System.Drawing.Point(570, 640);
		this.sbttnRepeate.Name = "sbttnRepeate";
		this.sbttnRepeate.Size = new System.Drawing.Size(132, 80);
		this.sbttnRepeate.StyleController = this.layoutControl;
		this.sbttnRepeate.Text = "ПОВТОР";
		this.sbttnRepeate.Click += new System.EventHandler(this.sbttnRepeate_ClickAsync);
		// 
		// sbttnVariablesAndCounters
		// 
		this.sbttnVariablesAndCounters.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnVariablesAndCounters.Appearance.Options.UseFont = true;
		this.sbttnVariablesAndCounters.Location = new System.Drawing.Point(710, 640);
		this.sbttnVariablesAndCounters.Name = "sbttnVariablesAndCounters";
		this.sbttnVariablesAndCounters.Size = new System.Drawing.Size(132, 80);
		this.sbttnVariablesAndCounters.StyleController = this.layoutControl;
		this.sbttnVariablesAndCounters.Text = "ПЕРЕМЕННЫЕ";
		this.sbttnVariablesAndCounters.Click += new System.EventHandler(this.sbttnVariables_Click);
		// 
		// sbttnWorkStatus
		// 
		this.sbttnWorkStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnWorkStatus.Appearance.Options.UseFont = true;
		this.sbttnWorkStatus.Location = new System.Drawing.Point(850, 640);
		this.sbttnWorkStatus.Name = "sbttnWorkStatus";
		this.sbttnWorkStatus.Size = new System.Drawing.Size(132, 80);
		this.sbttnWorkStatus.StyleController = this.layoutControl;
		this.sbttnWorkStatus.Text = "СТАТУС";
		this.sbttnWorkStatus.Click += new System.EventHandler(this.sbttnWorkStatus_Click);
		// 
		// sbttnPause
		// 
		this.sbttnPause.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.sbttnPause.Appearance.Options.UseFont = true;
		this.sbttnPause.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
		this.sbttnPause.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.pause;
		this.sbttnPause.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
		this.sbttnPause.Location = new System.Drawing.Point(990, 640);
		this.sbttnPause.Name = "sbttnPause";
		this.sbttnPause.Size = new System.Drawing.Size(132, 80);
		this.sbttnPause.StyleController = this.layoutControl;
		this.sbttnPause.Text = "ПАУЗА";
		this.sbttnPause.Click += new System.EventHandler(this.sbttnPause_Click);
		// 
		// checkButton_PrintOnPortion
		// 
		this.checkButton_PrintOnPortion.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
		this.checkButton_PrintOnPortion.Location = new System.Drawing.Point(1130, 640);
		this.checkButton_PrintOnPortion.Name = "checkButton_PrintOnPortion";
		this.checkButton_PrintOnPortion.Size = new System.Drawing.Size(140, 80);
		this.checkButton_PrintOnPortion.Text = "ПЕЧАТЬ ПОРЦИИ";
		this.checkButton_PrintOnPortion.CheckedChanged += new System.EventHandler(this.checkButton_PrintOnPortion_CheckedChanged_1);
		// 
		// Root
		// 
		this.Root.GroupBordersVisible = false;
		this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem2,
		this.layoutControlItem9,
		this.layoutControlItem29,
		this.layoutControlGroup16,
		this.layoutControlGroup_Box,
		this.layoutControlGroup13,
		this.layoutControlGroup14});
		this.Root.Name = "Root";
		this.Root.Size = new System.Drawing.Size(1280, 730);
		this.Root.TextVisible = false;
		// 
		// layoutControlItem2
		// 
		this.layoutControlItem2.Control = this.cbProductType;
		this.layoutControlItem2.Name = "layoutControlItem2";
		this.layoutControlItem2.Text = "Тип номенклатуры";
		this.layoutControlItem2.TextSize = new System.Drawing.Size(150, 20);
		// 
		// layoutControlItem9
		// 
		this.layoutControlItem9.Control = this.cbProducts;
		this.layoutControlItem9.Name = "layoutControlItem9";
		this.layoutControlItem9.Text = "Номенклатура";
		this.layoutControlItem9.TextSize = new System.Drawing.Size(150, 20);
		// 
		// layoutControlItem29
		// 
		this.layoutControlItem29.Control = this.cbTemplates;
		this.layoutControlItem29.Name = "layoutControlItem29";
		this.layoutControlItem29.Text = "Шаблон";
		this.layoutControlItem29.TextSize = new System.Drawing.Size(150, 20);
		// 
		// layoutControlItem10
		// 
		this.layoutControlItem10.Control = this.cbOperators;
		this.layoutControlItem10.Name = "layoutControlItem10";
		this.layoutControlItem10.Text = "Оператор";
		this.layoutControlItem10.TextSize = new System.Drawing.Size(150, 20);
		// 
		// layoutControlGroup16
		// 
		this.layoutControlGroup16.GroupBordersVisible = false;
		this.layoutControlGroup16.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem10,
		this.layoutControlItem11,
		this.layoutControlItem12});
		this.layoutControlGroup16.Name = "layoutControlGroup16";
		this.layoutControlGroup16.TextVisible = false;
		// 
		// layoutControlItem11
		// 
		this.layoutControlItem11.Control = this.sbttnOperatorLeft;
		this.layoutControlItem11.Name = "layoutControlItem11";
		this.layoutControlItem11.TextVisible = false;
		// 
		// layoutControlItem12
		// 
		this.layoutControlItem12.Control = this.sbttnOperatorRight;
		this.layoutControlItem12.Name = "layoutControlItem12";
		this.layoutControlItem12.TextVisible = false;
		// 
		// layoutControlGroup_Box
		// 
		this.layoutControlGroup_Box.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem23,
		this.layoutControlItem28,
		this.layoutControlItem31,
		this.layoutControlItem32,
		this.layoutControlItem33,
		this.layoutControlItem34});
		this.layoutControlGroup_Box.Name = "layoutControlGroup_Box";
		this.layoutControlGroup_Box.Text = "Ящик";
		// 
		// layoutControlItem23
		// 
		this.layoutControlItem23.Control = this.lblPortionCount;
		this.layoutControlItem23.Name = "layoutControlItem23";
		this.layoutControlItem23.Text = "Порций в ящике";
		this.layoutControlItem23.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem28
		// 
		this.layoutControlItem28.Control = this.lblBoxInfo_WeightNet;
		this.layoutControlItem28.Name = "layoutControlItem28";
		this.layoutControlItem28.Text = "Нетто ящика";
		this.layoutControlItem28.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem31
		// 
		this.layoutControlItem31.Control = this.lblBoxInfo_WeightGross;
		this.layoutControlItem31.Name = "layoutControlItem31";
		this.layoutControlItem31.Text = "Брутто ящика";
		this.layoutControlItem31.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem32
		// 
		this.layoutControlItem32.Control = this.lblBoxInfo_Done;
		this.layoutControlItem32.Name = "layoutControlItem32";
		this.layoutControlItem32.Text = "Ящик: сделано";
		this.layoutControlItem32.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem33
		// 
		this.layoutControlItem33.Control = this.lblBoxInfo_Required;
		this.layoutControlItem33.Name = "layoutControlItem33";
		this.layoutControlItem33.Text = "Ящик: требуется";
		this.layoutControlItem33.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem34
		// 
		this.layoutControlItem34.Control = this.lblBoxInfo_Remains;
		this.layoutControlItem34.Name = "layoutControlItem34";
		this.layoutControlItem34.Text = "Ящик: осталось";
		this.layoutControlItem34.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlGroup13
		// 
		this.layoutControlGroup13.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem38,
		this.layoutControlItem39,
		this.layoutControlItem40,
		this.layoutControlItem41,
		this.layoutControlItem42,
		this.layoutControlItem43});
		this.layoutControlGroup13.Name = "layoutControlGroup13";
		this.layoutControlGroup13.Text = "Палета";
		// 
		// layoutControlItem38
		// 
		this.layoutControlItem38.Control = this.lblPalletInfo_BoxCount;
		this.layoutControlItem38.Name = "layoutControlItem38";
		this.layoutControlItem38.Text = "Ящиков на палете";
		this.layoutControlItem38.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem39
		// 
		this.layoutControlItem39.Control = this.lblPalletInfo_WeightNet;
		this.layoutControlItem39.Name = "layoutControlItem39";
		this.layoutControlItem39.Text = "Нетто палеты";
		this.layoutControlItem39.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem40
		// 
		this.layoutControlItem40.Control = this.lblPalletInfo_WeightGross;
		this.layoutControlItem40.Name = "layoutControlItem40";
		this.layoutControlItem40.Text = "Брутто палеты";
		this.layoutControlItem40.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem41
		// 
		this.layoutControlItem41.Control = this.lblPalletInfo_Done;
		this.layoutControlItem41.Name = "layoutControlItem41";
		this.layoutControlItem41.Text = "Палета: сделано";
		this.layoutControlItem41.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem42
		// 
		this.layoutControlItem42.Control = this.lblPalletInfo_Required;
		this.layoutControlItem42.Name = "layoutControlItem42";
		this.layoutControlItem42.Text = "Палета: требуется";
		this.layoutControlItem42.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem43
		// 
		this.layoutControlItem43.Control = this.lblPalletInfo_Remains;
		this.layoutControlItem43.Name = "layoutControlItem43";
		this.layoutControlItem43.Text = "Палета: осталось";
		this.layoutControlItem43.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlGroup14
		// 
		this.layoutControlGroup14.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
		this.layoutControlItem44,
		this.layoutControlItem45});
		this.layoutControlGroup14.Name = "layoutControlGroup14";
		this.layoutControlGroup14.Text = "Итого";
		// 
		// layoutControlItem44
		// 
		this.layoutControlItem44.Control = this.lblTotalInfo_WeightNet;
		this.layoutControlItem44.Name = "layoutControlItem44";
		this.layoutControlItem44.Text = "Всего нетто";
		this.layoutControlItem44.TextSize = new System.Drawing.Size(170, 20);
		// 
		// layoutControlItem45
		// 
		this.layoutControlItem45.Control = this.lblTotalInfo_WeightGross;
		this.layoutControlItem45.Name = "layoutControlItem45";
		this.layoutControlItem45.Text = "Всего брутто";
		this.layoutControlItem45.TextSize = new System.Drawing.Size(170, 20);
		// 
		// timer
		// 
		this.timer.Interval = 1000;
		this.timer.Tick += new System.EventHandler(this.Timer_Tick);
		// 
		// SingleModeControlEx
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.Controls.Add(this.layoutControl);
		this.Name = "SingleModeControlEx";
		this.Size = new System.Drawing.Size(1280, 730);
		((System.ComponentModel.ISupportInitialize)(this.imageSlider1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
		this.groupControl5.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.layoutControl9)).EndInit();
		this.layoutControl9.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
		this.panelControl1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
		this.layoutControl.ResumeLayout(false);
		this.ResumeLayout(false);
	}

	private void sbttnOperatorLeft_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbOperators.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbOperators.SelectedIndex = selectedIndex;
		}
	}

	private void sbttnOperatorRight_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbOperators.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbOperators.Properties.Items.Count - 1)
		{
			cbOperators.SelectedIndex = selectedIndex;
		}
	}

	private void cbProducts_SelectedIndexChanged(object sender, EventArgs e)
	{
		m_project.SelectedPortionTara = null;
		m_project.SelectedProduct = ((CommonItemComboBoxItem)cbProducts.SelectedItem).DataRow;
		UpdateTaraLabel();
		UpdateNomenclatureVariables();
	}

	private void UpdateTaraLabel()
	{
		if (InvokeRequired)
		{
			Invoke(new Action(UpdateTaraLabel));
			return;
		}
		m_project.SelectedTara = GetSelectedTara();
		decimal taraWeight = ((m_project.SelectedTara == null) ? default(decimal) : ((decimal)m_project.SelectedTara["Weight"]));
		string taraName = ((m_project.SelectedTara == null) ? string.Empty : ((string)m_project.SelectedTara["Name"]));
		layoutControlItem_Tara.Text = $"ТАРА {taraName}";
		lcTare.Text = $"{taraWeight}";
	}

	private void cbOperators_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbOperators.SelectedItem != null)
		{
			m_project.SelectedOperator = ((CommonItemComboBoxItem)cbOperators.SelectedItem).DataRow;
			UpdateOperatorVariables();
			m_stateSaver?.SaveState();
		}
	}

	private void imageSlider1_DoubleClick(object sender, EventArgs e)
	{
		Image? currentImage = ((ImageSlider)sender).CurrentImage;
		if (currentImage != null)
		{
			using LabelPreviewForm labelPreviewForm = new LabelPreviewForm();
			double width = labelPreviewForm.Width;
			double height = labelPreviewForm.Height;
			if (currentImage.Size.Width > currentImage.Size.Height)
			{
				width = height * ((double)currentImage.Size.Width / (double)currentImage.Size.Height);
				labelPreviewForm.Width = Convert.ToInt32(width);
			}
			else if (currentImage.Size.Height > currentImage.Size.Width)
			{
				height = width * ((double)currentImage.Size.Height / (double)currentImage.Size.Width);
				labelPreviewForm.Height = Convert.ToInt32(height);
			}
			labelPreviewForm.Image = currentImage;
			labelPreviewForm.ShowDialog();
		}
	}

	private void sbttnWorkStatus_Click(object sender, EventArgs e)
	{
		using (WorkStatusForm workStatusForm = new WorkStatusForm(m_workStatus, _loggerFactory))
		{
			workStatusForm.ShowDialog();
		}
	}

	private void cbProductType_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbProductType.SelectedItem != null)
		{
			int productTypeId = ((CommonItemComboBoxItem)cbProductType.SelectedItem).Id;
			cbProducts.Properties.Items.Clear();
			m_products = (from x in m_project.DataSet.Tables["Products"].Rows.OfType<DataRow>()
				where (int)x["IdProductType"] == productTypeId
				select new CommonItemComboBoxItem
				{
					Id = (int)x["Id"],
					Name = (string)x["Name"],
					DataRow = x
				} into x
				orderby x.Name
				select x).ToArray();
			cbProducts.Properties.Items.AddRange(m_products);
			if (m_products.Length != 0)
			{
				cbProducts.SelectedItem = m_products.First();
			}
			cbTemplates.Properties.Items.Clear();
			if (!m_project.DataSet.Tables.Contains(Project.TemplatesTableName))
			{
				XtraMessageBox.Show("У выбранного типа номенклатуры нет привязанных шаблонов этикетки", "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			List<DataRow> templateLinks = m_project.DataSet.Tables[Project.TemplatesTableName].Rows.OfType<DataRow>().Where((DataRow x) => (int)x[Project.TemplatesTable_IdProductTypeFieldName] == productTypeId).ToList();
			if (templateLinks.Count == 0)
			{
				XtraMessageBox.Show("У типа номенклатуры нет привязанных шаблонов этикетки", "Маркировка", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			templateLinks.ForEach(delegate(DataRow x)
			{
				Common.Label.Template? template = m_project.Templates.FirstOrDefault((Common.Label.Template y) => y.Name == (string)x["Name"]);
				if (template != null)
				{
					cbTemplates.Properties.Items.Add(template);
				}
			});
			if (cbTemplates.Properties.Items.Count != 0)
			{
				cbTemplates.SelectedIndex = 0;
			}
		}
	}

	private void simpleButton1_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbProductType.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbProductType.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton2_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbProductType.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbProductType.Properties.Items.Count - 1)
		{
			cbProductType.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton5_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbTemplates.SelectedIndex;
		selectedIndex--;
		if (selectedIndex >= 0)
		{
			cbTemplates.SelectedIndex = selectedIndex;
		}
	}

	private void simpleButton6_Click(object sender, EventArgs e)
	{
		int selectedIndex = cbTemplates.SelectedIndex;
		selectedIndex++;
		if (selectedIndex <= cbTemplates.Properties.Items.Count - 1)
		{
			cbTemplates.SelectedIndex = selectedIndex;
		}
	}

	private void lcTare_Click(object sender, EventArgs e)
	{
		if (!m_isTareFromScale)
		{
			DataRow? dataRow = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault((DataRow x) => (int)x["Id"] == 13022025);
			if (dataRow == null)
			{
				dataRow = m_project.DataSet.Tables["Containers"].NewRow();
				dataRow["Id"] = 13022025;
				dataRow["Name"] = "с весов";
				m_project.DataSet.Tables["Containers"].Rows.Add(dataRow);
			}
			if (_weightProcessor?.Weight != null)
			{
				decimal weight = _weightProcessor.Weight.Weight;
				dataRow["Weight"] = weight;
				m_project.SelectedPortionTara = dataRow;
				UpdateTaraLabel();
			}
			m_isTareFromScale = true;
		}
		else
		{
			m_project.SelectedPortionTara = m_project.DataSet.Tables["Containers"].AsEnumerable().FirstOrDefault((DataRow x) => (int)x["Id"] == (int)m_project.SelectedProduct["IdContainerPortion"]);
			UpdateTaraLabel();
			m_isTareFromScale = false;
		}
	}

	public void AttachHonestSign(HonestSign.HonestSign honestSign)
	{
		m_honestSign = honestSign;
	}

	private void checkButton_PrintOnPortion_CheckedChanged_1(object sender, EventArgs e)
	{
		Settings.Instance.IsPrintPortionLabel = checkButton_PrintOnPortion.Checked;
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
