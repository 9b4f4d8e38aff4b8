/*
 * Draws the dip-switch images of a fixture's type side by side, 6 pixels apart, on a user control.
 * The constructor that takes a fixture sizes the panel once from ActualWidth and ActualHeight, so
 * setting ParentFixture later does not resize it. Value passes a number to each loaded switch
 * block and does not repaint the panel itself.
 */
using LimeLight.LLDataStructure;
using System.ComponentModel;
using System.Windows.Forms;

namespace LimeLight.GUI
{
    public class LLDipPanel : System.Windows.Forms.UserControl
    {
        // UserControl overrides dispose to clean up the component list.
        private IContainer components;
        /// <summary>
        /// Source of the switch blocks; the designer constructor leaves it null.
        /// </summary>
        private LimeLight.LLDataStructure.Fixture fixt;
        public LLDipPanel()
        {
            InitializeComponent();
        }

        public LLDipPanel(LimeLight.LLDataStructure.Fixture fixt)
        {
            InitializeComponent();
            this.fixt = fixt;
            // Width sums the image widths and the 6px gaps used in OnPaint.
            this.Width = ActualWidth;
            this.Height = ActualHeight;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        /// <summary>
        /// Needs a fixture, since the setter reads fixt.FixtureType. Blocks whose IsLoaded() is
        /// false are skipped.
        /// </summary>
        [System.ComponentModel.Description("Sets what the dipswitches display")]
        [System.ComponentModel.Category("Dipswitch value")]
        public uint Value
        {
            set {
                foreach (DipSwitch msc in fixt.FixtureType.GetDataBlocks())
                {
                    if (msc.IsLoaded())
                        msc.LoadValue(value);
                }
            }
        }

        /// <summary>
        /// Adds each image width plus a 6px gap and then removes the trailing gap, so images 40 and
        /// 30 wide give 46 + 36 - 6 = 76; no blocks gives 0.
        /// </summary>
        public int ActualWidth
        {
            get {
                int i = 0;

                foreach (DipSwitch msc in fixt.FixtureType.GetDataBlocks())
                {
                    i += msc.GetImage().Width + 6;
                }
                return i > 0 ? i - 6 : i;
            }
        }

        /// <summary>
        /// Every block shares one height, the static DipSwitch.switchNormalHeight.
        /// </summary>
        public int ActualHeight
        {
            get { return DipSwitch.switchNormalHeight; }
        }

        public LimeLight.LLDataStructure.Fixture ParentFixture
        {
            get {
                return fixt;
            }
            set {
                fixt = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int offset = 0;
            // Uses the Graphics from PaintEventArgs, which belongs to the paint event.
            System.Drawing.Graphics gr = e.Graphics;
            // Without a fixture (as the designer makes the panel) there are no switches to draw.
            if (fixt != null)
            {
                foreach (DipSwitch msc in fixt.FixtureType.GetDataBlocks())
                {
                    gr.DrawImageUnscaled(msc.GetImage(), offset, 0);
                    offset += msc.GetImage().Width + 6;
                }
            }
        }
    }
}
