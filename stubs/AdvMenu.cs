// Stand-in for the outside menu library Utility.AdvMenu, which is not available here.
// It holds only what formMain calls: owner-drawn items in the given colours, with the
// MenuImages image of the same index where there is one, and each click routed to the
// handler with an AdvMenu whose Text is the clicked item's text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Utility.AdvMenu {
    /// <summary>
    /// Sets every item of a context menu to owner drawing: 22 pixels high, or 5 for a "-"
    /// separator, painted with the colour fields, the MenuImages image of the same index if any,
    /// and its text. A click gives the handler a new AdvMenu holding only that item's text.
    /// </summary>
    public delegate void AdvMenuClickEvent(object sender, EventArgs e);

    public class AdvMenu : MenuItem {
        public ImageList MenuImages;
        public Color BarColor = SystemColors.Control;
        public Color BackColor = SystemColors.Menu;
        public Color FrameColor = SystemColors.MenuText;
        public Color SelectionColor = SystemColors.Highlight;

        public void UpdateMenu(ContextMenu menu, AdvMenuClickEvent click) {
            for (int i = 0; i < menu.MenuItems.Count; i++) {
                MenuItem item = menu.MenuItems[i];
                int index = i;
                item.OwnerDraw = true;
                item.MeasureItem += delegate(object s, MeasureItemEventArgs e) {
                    e.ItemHeight = item.Text == "-" ? 5 : 22;
                    e.ItemWidth = (int)e.Graphics.MeasureString(item.Text, SystemInformation.MenuFont).Width + 30;
                };
                item.DrawItem += delegate(object s, DrawItemEventArgs e) {
                    Rectangle r = e.Bounds;
                    bool selected = (e.State & DrawItemState.Selected) != 0;
                    using (SolidBrush back = new SolidBrush(selected ? SelectionColor : BackColor)) {
                        e.Graphics.FillRectangle(back, r);
                    }
                    using (SolidBrush bar = new SolidBrush(BarColor)) {
                        e.Graphics.FillRectangle(bar, r.X, r.Y, 25, r.Height);
                    }
                    using (Pen frame = new Pen(FrameColor)) {
                        if (item.Text == "-") {
                            e.Graphics.DrawLine(frame, r.X + 28, r.Y + 2, r.Right, r.Y + 2);
                            return;
                        }
                        if (selected) {
                            e.Graphics.DrawRectangle(frame, r.X, r.Y, r.Width - 1, r.Height - 1);
                        }
                    }
                    if (MenuImages != null && index < MenuImages.Images.Count) {
                        e.Graphics.DrawImage(MenuImages.Images[index], r.X, r.Y + 1);
                    }
                    using (SolidBrush text = new SolidBrush(FrameColor)) {
                        e.Graphics.DrawString(item.Text, SystemInformation.MenuFont, text, r.X + 28, r.Y + 4);
                    }
                };
                item.Click += delegate(object s, EventArgs e) {
                    AdvMenu sender = new AdvMenu();
                    sender.Text = item.Text;
                    click(sender, e);
                };
            }
        }
    }
}
