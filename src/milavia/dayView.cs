/*
 * Renders a page of entries onto a copy of a background image and tracks which slot the mouse is
 * over. generateEntrys fills alEntrys with 24 blank cEntry objects, so changeEntry, getValue and
 * the drawing code rely on it having run first. drawEntrys lays the entries out in two columns of
 * twelve starting at Location, and fades the text in by raising the shared alpha o on every call.
 * mouseMove maps the cursor to a slot index and reports whether the selection changed, so the
 * caller knows to call drawEntrys again. img and imgSelItem must be set before drawing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace milavia {
    public class dayView {
        /// <summary>
        /// Top-left corner of slot 0; every drawn and hit-tested position is an offset from it.
        /// </summary>
        public Point Location;
        public Image img;
        public Image imgSelItem;
        public String imgPath;
        /// <summary>
        /// The canvas of the last frame; drawEntrys disposes it and makes a new one on each call,
        /// so a returned image is only usable until the next call.
        /// </summary>
        Image img1 = null;
                
        Graphics gph = null;
        Font font = null;
        Font fontTxt = null;
        Font fontSub = null;
        Font fontTxtFin = null;
        Font fontSubFin = null;
        /// <summary>
        /// font colors
        /// </summary>
        SolidBrush brush = null;
        SolidBrush brushTxt = null;
        SolidBrush brushSub = null;
        /// <summary>
        /// Pale color used for both done entries and entries whose time has passed.
        /// </summary>
        SolidBrush brushFin = null;

        /// <summary>
        /// Alpha applied to every text brush. Starting at 0 it rises by 30 per drawEntrys call and
        /// is clamped to 255, so text is fully opaque on the ninth call (8 × 30 = 240, then 270
        /// clamped to 255).
        /// </summary>
        public int o = 0;
        Image imgPrio1, imgPrio2, imgPrio3;
        string sSubject;
        string sText;
        /// <summary>
        /// texts are stored together with "done"-property
        /// </summary>
        public ArrayList alEntrys = new ArrayList();
        /// <summary>
        /// the item the mouse is over
        /// </summary>
        public int selectedItem = -1;
        /// <summary>
        /// Last selection reported by mouseMove, so a redraw is requested only when the slot under
        /// the cursor changes.
        /// </summary>
        int selectedItemOld = -1;

        public dayView() {
            fontSub = new Font("Arial", 8.25f, FontStyle.Bold);
            fontTxt = new Font("Arial", 8.25f);
            // done entries are struck through
            fontSubFin = new Font("Arial", 8.25f, FontStyle.Bold | FontStyle.Strikeout);
            fontTxtFin = new Font("Arial", 8.25f, FontStyle.Strikeout);

            brushSub = new SolidBrush(Color.FromArgb(108, 118, 129));
            brushTxt = new SolidBrush(Color.FromArgb(88, 98, 109));
            brushFin = new SolidBrush(Color.FromArgb(250, 250, 245));

            // The icons are loaded from formMain.imgPath at construction, so that path must be set
            // before a dayView is created; a missing file makes Image.FromFile throw.
            imgPrio1 = Image.FromFile(formMain.imgPath + "prio1.png");
            imgPrio2 = Image.FromFile(formMain.imgPath + "prio2.png");
            imgPrio3 = Image.FromFile(formMain.imgPath + "prio3.png");
        }

        /// <summary>
        /// change the alpha-value of the color
        /// </summary>
        SolidBrush oSolidBrush(SolidBrush e) {
            // Mutates the shared brush itself and returns it, so every later use of that brush
            // carries the current alpha too.
            e.Color = Color.FromArgb(o, e.Color.R, e.Color.G, e.Color.B);
            return e;
        }

        /// <summary>
        /// render all texts and return the final image
        /// </summary>
        /// <returns>image of texts</returns>
        public Image drawEntrys() {
            #region dispose
            // On the first call gph and img1 are still null, and the empty catch absorbs the
            // resulting exception.
            try {
                gph.Dispose();
            } catch {}

            try {
                img1.Dispose();
            } catch {}

            #endregion

            // Drawing on a clone leaves img untouched, so every frame starts from the clean
            // background.
            img1 = (Image)img.Clone();
            gph = Graphics.FromImage(img1);
            gph.CompositingMode = CompositingMode.SourceOver;
            gph.CompositingQuality = CompositingQuality.HighQuality;
            gph.InterpolationMode = InterpolationMode.HighQualityBilinear;
            gph.PixelOffsetMode = PixelOffsetMode.HighQuality;
            gph.SmoothingMode = SmoothingMode.HighQuality;
                
            
            float x = Location.X;
            float y = Location.Y;

            if (o < 255) {
                o += 30;
            }

            if (o > 255) {
                o = 255;
            }

            for ( int i = 0; i < alEntrys.Count; i++ ) {
                // The highlight is drawn before the icon and the text so that they sit on top of
                // it.
                if (selectedItem == i) {
                    gph.DrawImageUnscaled( imgSelItem, (int)x, (int)y );
                }

                if (((cEntry)alEntrys[i]).prioity == 1) {
                    gph.DrawImageUnscaled(imgPrio1, (int)x - 3, (int)y + 9);
                } else if (((cEntry)alEntrys[i]).prioity == 2) {
                    gph.DrawImageUnscaled(imgPrio2, (int)x - 3, (int)y + 9);
                } else if (((cEntry)alEntrys[i]).prioity == 3) {
                    gph.DrawImageUnscaled(imgPrio3, (int)x - 3, (int)y + 9);
                }

                sSubject = ((cEntry)alEntrys[i]).subject;
                sText = ((cEntry)alEntrys[i]).text;

                // Example: a 40-character subject becomes its first 28 characters plus "...", 31
                // in all; text over 38 characters is cut to 36 plus "...".
                if (sSubject.Length > 30) {
                    sSubject = sSubject.Substring(0,28) + "...";
                }
                if (sText.Length > 38) {
                    sText = sText.Substring(0,36) + "...";
                }
                
                // Three styles: done entries are struck through in the pale color; open entries
                // whose time has passed, including the ts 0 of generated blanks, use the pale
                // color without strikeout; only future entries get the normal colors.
                if (((cEntry)alEntrys[i]).ok == false) {
                    if (((cEntry)alEntrys[i]).ts < DateTime.Now.Ticks) {
                        gph.DrawString(sSubject, fontSub, oSolidBrush(brushFin), x + 32, y + 1);
                        gph.DrawString(sText, fontTxt, oSolidBrush(brushFin), x + 32, y + 13);
                    } else {
                        gph.DrawString(sSubject, fontSub, oSolidBrush(brushSub), x + 32, y + 1);
                        gph.DrawString(sText, fontTxt, oSolidBrush(brushTxt), x + 32, y + 13);
                    }
                } else {
                    gph.DrawString(sSubject, fontSubFin, oSolidBrush(brushFin), x + 32, y + 1);
                    gph.DrawString(sText, fontTxtFin, oSolidBrush(brushFin), x + 32, y + 13);
                }

                y += 27.5f;

                // After slot 11 the layout jumps to the right column, 293 pixels over and 8 lower,
                // so slot 12 starts at Location.Y + 8; any slots past 23 keep running down that
                // column.
                if (i == 11) {
                    x += 293;
                    y = Location.Y+8;
                }
            }
            gph.Flush();
            return img1;
        }

        /// <summary>
        /// Resets the page to 24 blank entries with ts 0 and priority 0.
        /// </summary>
        public void generateEntrys() {
            alEntrys.Clear();
            for (int i = 0; i < 24; i++) {
                alEntrys.Add(new cEntry(0, "", "", false, "", 0));
            }
        }

        /// <summary>
        /// i must lie within alEntrys, otherwise ArrayList throws ArgumentOutOfRangeException; the
        /// same holds for the other changeEntry overload and for getValue.
        /// </summary>
        public void changeEntry(int i, string subject) {
            ((cEntry)alEntrys[i]).subject = subject;
        }

        public void changeEntry(int i, string subject, string text, bool ok, int prio) {
            ((cEntry)alEntrys[i]).subject = subject;
            ((cEntry)alEntrys[i]).text = text;
            ((cEntry)alEntrys[i]).ok = ok;
            ((cEntry)alEntrys[i]).prioity = prio;
            
        }

        public cEntry getValue(int i) {
            return (cEntry)alEntrys[i];
        }

        public Point getItemLoc(int i) {
            // Example: i = 13 lies in the right column, giving (X + 293, Y + 1 × 28 + 8) = (X +
            // 293, Y + 36).
            Point p = new Point(this.Location.X, this.Location.Y + (i * 28));
            if (i > 11) {
                p = new Point(this.Location.X + 293, this.Location.Y + ((i - 12) * 28) + 8);
            }
            return p;
        }

        /// <summary>
        /// get the mouse position and calculate the correct item the mouse is hooving over
        /// </summary>
        /// <returns>if false then not repaint otherwise repaint the image</returns>
        public bool mouseMove(MouseEventArgs e) {
            bool redraw = false;

            // While filofax.bAni is set, the selection is left unchanged and no redraw is
            // requested.
            if (!filofax.bAni) {
                int x = this.Location.X;
                float y = this.Location.Y;
                // Starting from -1 means a cursor outside every zone clears the highlight.
                this.selectedItem = -1;//deactivate

                // Hit rows follow drawEntrys: twelve rows a column, 27.5 pixels apart.
                for (int i = 0; i < 12; i++) {
                    // The hit zone is 195 pixels wide. The right column is offset by 293
                    // pixels right and 8 lower, and maps row i to slot i + 12.
                    if (e.Y > y && e.Y < y + 27.5f && e.X > x && e.X < x + 195) {
                        this.selectedItem = i;
                    } else if (e.Y > y + 8 && e.Y < y + 8 + 27.5f && e.X > x + 293 && e.X < x + 195 + 293) {
                        this.selectedItem = i + 12;
                    }
                    y += 27.5f;
                }
                // Example: moving from slot 3 to a gap between zones changes the selection from 3
                // to -1, so this returns true once, then false until it changes again.
                if (this.selectedItem != this.selectedItemOld) {
                    this.selectedItemOld = this.selectedItem;
                    redraw = true;
                }
            }
            return redraw;
        }
    }
}
