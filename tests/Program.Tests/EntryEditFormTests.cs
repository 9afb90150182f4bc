using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

public class EntryEditFormTests
{
    [Fact]
    public void TheEntryIsShownAndOkTakesTheEditedValues()
    {
        using (EntryEditForm form = new EntryEditForm())
        {
            // The options fill the combo list, but a Group that is not among them is still shown
            // as its text.
            form.SetOptions(new List<string> { "Family", "Work" });
            form.GetEntry().FirstName = "Ann";
            form.GetEntry().Time = new DateTime(1990, 2, 15);
            form.GetEntry().Group = "Club";
            form.GetEntry().Memo = "Cake";
            // The entry is set after construction and read into the controls once the form is
            // shown.
            form.Show();

            TextBox name = (TextBox)form.Controls.Find("textBoxFirstName", true)[0];
            ComboBox group = (ComboBox)form.Controls.Find("combogroup", true)[0];
            Assert.Equal("Ann", name.Text);
            Assert.Equal(2, group.Items.Count);
            Assert.Equal("Club", group.Text);

            name.Text = "Anne";
            ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("Anne", form.GetEntry().FirstName);
            // Only the date part is compared.
            Assert.Equal(new DateTime(1990, 2, 15), form.GetEntry().Time.Date);
            Assert.Equal("Club", form.GetEntry().Group);
            Assert.Equal("Cake", form.GetEntry().Memo);
        }
    }
}
