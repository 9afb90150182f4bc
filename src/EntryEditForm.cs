/*
 * Edits one TimestampedRecord. Callers pass the group list with SetOptions before the form loads.
 * OnLoad fills the group combo from that list, copies the record's fields into the controls and
 * applies translated captions. OK or Enter copies the controls back into the same record and
 * closes with DialogResult.OK, and callers read it through GetEntry. Cancel or Escape closes with
 * DialogResult.Cancel and leaves the record unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Dialog used to create and edit birthday/memorial day events.
/// </summary>
public sealed class EntryEditForm : Form, IEntryDialog
{
	IContainer components;
	Label labelFirstName;
	TextBox textBoxFirstName;
	Label labelTime;
	DateTimePicker dateTimePickerTime;
	Button buttonCancel;
	Button buttonOK;
	Label labelmemo;
	ExtendedTextBox textBoxMemo;
	Label labelgroup;
	ComboBox combogroup;
	TimestampedRecord birthday = new TimestampedRecord();
	List<string> groups = new List<string>();
	
	public EntryEditForm()
	{
		InitializeComponent();
		
		// Enter and Escape act as OK and Cancel in the single-line fields. The memo box is not
		// wired, so Enter stays with that box.
		textBoxFirstName.KeyDown += textBox_KeyDown;
		dateTimePickerTime.KeyDown += textBox_KeyDown;
		combogroup.KeyDown += textBox_KeyDown;
		buttonOK.Click += buttonOK_Click;
		buttonCancel.Click += buttonCancel_Click;
	}
	
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	void InitializeComponent()
	{
		this.labelFirstName = new Label();
		this.textBoxFirstName = new TextBox();
		this.labelTime = new Label();
		this.dateTimePickerTime = new DateTimePicker();
		this.buttonCancel = new Button();
		this.buttonOK = new Button();
		this.labelmemo = new Label();
		this.textBoxMemo = new ExtendedTextBox();
		this.labelgroup = new Label();
		this.combogroup = new ComboBox();
		this.SuspendLayout();
		// 
		// labelFirstName
		// 
		this.labelFirstName.AutoSize = true;
		this.labelFirstName.Location = new System.Drawing.Point(11, 14);
		this.labelFirstName.Margin = new Padding(2, 0, 2, 0);
		this.labelFirstName.Name = "labelFirstName";
		this.labelFirstName.Size = new System.Drawing.Size(35, 13);
		this.labelFirstName.TabIndex = 0;
		this.labelFirstName.Text = "First name";
		// 
		// textBoxFirstName
		// 
		this.textBoxFirstName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.textBoxFirstName.Location = new System.Drawing.Point(88, 11);
		this.textBoxFirstName.Margin = new Padding(2);
		this.textBoxFirstName.Name = "textBoxFirstName";
		this.textBoxFirstName.Size = new System.Drawing.Size(270, 20);
		this.textBoxFirstName.TabIndex = 1;
		// 
		// labelTime
		// 
		this.labelTime.AutoSize = true;
		this.labelTime.Location = new System.Drawing.Point(11, 40);
		this.labelTime.Margin = new Padding(2, 0, 2, 0);
		this.labelTime.Name = "labelTime";
		this.labelTime.Size = new System.Drawing.Size(52, 13);
		this.labelTime.TabIndex = 2;
		this.labelTime.Text = "Date";
		// 
		// dateTimePickerTime
		// 
		this.dateTimePickerTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.dateTimePickerTime.Location = new System.Drawing.Point(88, 37);
		this.dateTimePickerTime.Margin = new Padding(2);
		this.dateTimePickerTime.Name = "dateTimePickerTime";
		this.dateTimePickerTime.Size = new System.Drawing.Size(270, 20);
		this.dateTimePickerTime.TabIndex = 3;
		// 
		// buttonCancel
		// 
		this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonCancel.Location = new System.Drawing.Point(283, 178);
		this.buttonCancel.Margin = new Padding(2);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(75, 23);
		this.buttonCancel.TabIndex = 9;
		this.buttonCancel.Text = "Cancel";
		this.buttonCancel.UseVisualStyleBackColor = true;
		// 
		// buttonOK
		// 
		this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonOK.Location = new System.Drawing.Point(204, 178);
		this.buttonOK.Margin = new Padding(2);
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.Size = new System.Drawing.Size(75, 23);
		this.buttonOK.TabIndex = 8;
		this.buttonOK.Text = "Ok";
		this.buttonOK.UseVisualStyleBackColor = true;
		// 
		// labelmemo
		// 
		this.labelmemo.AutoSize = true;
		this.labelmemo.Location = new System.Drawing.Point(11, 91);
		this.labelmemo.Margin = new Padding(2, 0, 2, 0);
		this.labelmemo.Name = "labelmemo";
		this.labelmemo.Size = new System.Drawing.Size(56, 13);
		this.labelmemo.TabIndex = 6;
		this.labelmemo.Text = "Memo";
		// 
		// textBoxMemo
		// 
		this.textBoxMemo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.textBoxMemo.Location = new System.Drawing.Point(88, 88);
		this.textBoxMemo.Margin = new Padding(2);
		this.textBoxMemo.Multiline = true;
		this.textBoxMemo.Name = "textBoxMemo";
		this.textBoxMemo.Size = new System.Drawing.Size(270, 82);
		this.textBoxMemo.TabIndex = 7;
		// 
		// labelgroup
		// 
		this.labelgroup.AutoSize = true;
		this.labelgroup.Location = new System.Drawing.Point(11, 65);
		this.labelgroup.Margin = new Padding(2, 0, 2, 0);
		this.labelgroup.Name = "labelgroup";
		this.labelgroup.Size = new System.Drawing.Size(31, 13);
		this.labelgroup.TabIndex = 4;
		this.labelgroup.Text = "Group";
		// 
		// combogroup
		// 
		this.combogroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.combogroup.FormattingEnabled = true;
		this.combogroup.Location = new System.Drawing.Point(88, 62);
		this.combogroup.Name = "combogroup";
		this.combogroup.Size = new System.Drawing.Size(270, 21);
		this.combogroup.TabIndex = 5;
		// 
		// EntryEditForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(369, 212);
		this.ControlBox = false;
		this.Controls.Add(this.combogroup);
		this.Controls.Add(this.labelgroup);
		this.Controls.Add(this.textBoxMemo);
		this.Controls.Add(this.labelmemo);
		this.Controls.Add(this.buttonOK);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.dateTimePickerTime);
		this.Controls.Add(this.labelTime);
		this.Controls.Add(this.textBoxFirstName);
		this.Controls.Add(this.labelFirstName);
		this.Margin = new Padding(2);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(266, 189);
		this.Name = "EntryEditForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.SizeGripStyle = SizeGripStyle.Hide;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Birthday / Memorial day";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	
	public TimestampedRecord GetEntry()
	{
		return birthday;
	}
	
	public List<string> GetOptions()
	{
		return groups;
	}
	
	/// <summary>
	/// Stores the list reference, not a copy. It only shows in the combo if called before OnLoad.
	/// </summary>
	public void SetOptions(List<string> groups)
	{
		this.groups = groups;
	}
	
	#region IEntryDialog implementation
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		combogroup.BeginUpdate();
		combogroup.Items.Clear();
		combogroup.Items.AddRange(groups.ToArray());
		combogroup.EndUpdate();
		
		textBoxFirstName.Text = birthday.FirstName;
		// DateTimePicker.Value throws if the time lies outside the picker's MinDate to MaxDate
		// range.
		dateTimePickerTime.Value = birthday.Time;
		combogroup.Text = birthday.Group;
		textBoxMemo.Text = birthday.Memo;
		
		ApplyLocalizedText();
	}
	
	public void ApplyLocalizedText()
	{
		this.Text = Localization.Translator.Translate("birthdayevent", "Birthday / Memorial day");
		labelFirstName.Text = Localization.Translator.Translate("firstname", "First name");
		labelTime.Text = Localization.Translator.Translate("date", "Date");
		labelmemo.Text = Localization.Translator.Translate("memo", "Memo");
		labelgroup.Text = Localization.Translator.Translate("group", "Group");
		buttonCancel.Text = Localization.Translator.Translate("cancel", "Cancel");
		buttonOK.Text = Localization.Translator.Translate("ok", "Ok");
	}
	#endregion
	
	void textBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return) {
			// Marking the key handled and suppressed keeps it from reaching the control. The click
			// handlers ignore their EventArgs, so null is passed.
			e.Handled = e.SuppressKeyPress = true;
			buttonOK_Click(sender, null);
		}
		else if (e.KeyCode == Keys.Escape) {
			e.Handled = e.SuppressKeyPress = true;
			buttonCancel_Click(sender, null);
		}
	}
	
	/// <summary>
	/// Writes straight into the record returned by GetEntry, so edits appear there only after OK.
	/// </summary>
	void buttonOK_Click(object sender, EventArgs e)
	{
		birthday.FirstName = textBoxFirstName.Text;
		birthday.Time = dateTimePickerTime.Value;
		birthday.Group = combogroup.Text;
		birthday.Memo = textBoxMemo.Text;
		DialogResult = DialogResult.OK;
		Close();
	}
	
	void buttonCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}
}
