using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeltaRen;
using Xunit;

namespace Norvonia.Tests
{
    public class LayoutTests
    {
        // A template row as NorvoniaHandleDynamicPages hands it on: its control type and attributes.
        static Hashtable Row(string controlType, string placement = null, string align = null)
        {
            var row = new Hashtable { { "controlType", controlType } };
            if (placement != null)
            {
                row["Placement"] = placement;
                row["Align"] = align;
            }
            return row;
        }

        [Fact]
        public void ControlsAfterAPanelAreGroupedPlacedAndStackedDownTheForm()
        {
            Control title = new Label(), name = new Label(), place = new Label(), send = new Button();
            Panel first = new Panel { BackColor = Color.Beige };
            // One control per row, a panel for each Panel row; NewLine rows have no control.
            var layout = new LayoutManager
            {
                FormWidth = 240,
                FormHeight = 320,
                FormTopMargin = 50,
                ServiceAttributes = new ArrayList { Row("Label"), Row("Panel"), Row("Label", "1", "Left"), Row("NewLine"),
                    Row("Label", "2", "Left"), Row("Panel"), Row("CommandButton", "3", "Left") },
                ServiceControlArray = new ArrayList { title, first, name, place, new Panel(), send },
            };

            ArrayList result = layout.CreateLayout();

            Assert.Equal(3, result.Count);
            Assert.Same(title, result[0]);
            var top = (Panel)result[1];
            var bottom = (Panel)result[2];
            Assert.Equal(new[] { name, place }, top.Controls.Cast<Control>());
            Assert.Equal(Color.Beige, top.BackColor);
            Assert.Equal(new[] { send }, bottom.Controls.Cast<Control>());

            // Column 1 then, a row down, column 2 of three; the button in column 3.
            Assert.Equal(new Rectangle(2, 2, 206, 22), name.Bounds);
            Assert.Equal(new Rectangle(82, 24, 152, 22), place.Bounds);
            Assert.Equal(new Rectangle(162, 2, 120, 20), send.Bounds);
            // Panels stacked below the top margin, each as tall as its rows.
            Assert.Equal(new Rectangle(2, 52, 236, 48), top.Bounds);
            Assert.Equal(new Rectangle(2, 102, 236, 24), bottom.Bounds);
        }

        [Fact]
        public void PanelsAfterANewLineKeepTheirControlsAndFitTheirRows()
        {
            Control right = new Label { Size = new Size(60, 22) }, name = new Label(), logo = new PictureBox(), place = new Label();
            // A NewLine opening the first panel; in the second, a logo beside a label one row down.
            var layout = new LayoutManager
            {
                FormWidth = 240,
                FormTopMargin = 50,
                ServiceAttributes = new ArrayList { Row("Panel"), Row("NewLine"), Row("Label", "2", "Right"),
                    Row("Panel"), Row("Label", "1", "Left"), Row("NewLine"), Row("Logo", "1", "Right"), Row("Label", "2", "Left") },
                ServiceControlArray = new ArrayList { new Panel(), right, new Panel(), name, logo, place },
            };

            ArrayList result = layout.CreateLayout();

            // Against the right edge at its own size; the panel as tall as the label.
            Assert.Equal(new Rectangle(180, 2, 60, 22), right.Bounds);
            Assert.Equal(new Rectangle(2, 52, 236, 26), ((Control)result[0]).Bounds);
            // The logo, 106 tall from the second row, sets the second panel's height.
            Assert.Equal(new Rectangle(2, 24, 78, 106), logo.Bounds);
            Assert.Equal(new Rectangle(2, 80, 236, 132), ((Control)result[1]).Bounds);
        }
    }
}
