/*
 * Drives frmMain through reflection, calling its protected OnLoad and the button's OnClick, then
 * reads the list box lines. ROBOTX_DEVICES supplies the devices as space-separated port:connection
 * pairs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class RoboTXdevsTest
{
    private const BindingFlags Privat = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// If the field name does not exist, GetField returns null and the call fails, so a renamed
    /// control breaks the test.
    /// </summary>
    private static T Feld<T>(object o, string name) => (T)o.GetType().GetField(name, Privat).GetValue(o);

    private static void Ereignis(Control c, string methode) =>
        c.GetType().GetMethod(methode, Privat).Invoke(c, new object[] { EventArgs.Empty });

    // Load, dann die gewählte Verbindung und ACTION, wie ein Benutzer
    private static string[] Liste(string devices, int? auswahl = null)
    {
        Environment.SetEnvironmentVariable("ROBOTX_DEVICES", devices);
        using (var form = new RoboTXdevs.frmMain())
        {
            Ereignis(form, "OnLoad");
            // Without an index the combo box keeps the selection that OnLoad set.
            if (auswahl != null) Feld<ComboBox>(form, "cboAuswahl").SelectedIndex = auswahl.Value;
            Ereignis(Feld<Button>(form, "cmdAction"), "OnClick");
            return Feld<ListBox>(form, "lstAusgabe").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }
    }

    [Fact]
    public void ListetAngeschlosseneControllerNachVerbindung()
    {
        Assert.Equal(new[] { "COM4", "COM7" }, Liste("COM4:USB COM7:BT"));
        Assert.Equal(new[] { "COM7" }, Liste("COM4:USB COM7:BT", 2));
        // With no devices the list shows a single placeholder line instead of staying empty.
        Assert.Equal(new[] { "Keine Elemente vorhanden" }, Liste(""));
    }
}
