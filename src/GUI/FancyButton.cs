using System;
using System.Drawing;
using System.Windows.Forms;

namespace bravaNia.GUI
{
	/// <summary>
	/// Image button of the menu screens: shows Image, and ImagePressed while the stylus (mouse)
	/// is held down on it. Click is the Control's own event.
	/// </summary>
	public class FancyButton : System.Windows.Forms.Control
	{
		private Image image;
		private Image imagePressed;
		private bool pressed = false;

		public FancyButton()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public Image Image
		{
			get { return image; }
			set { image = value; this.Invalidate(); }
		}

		public Image ImagePressed
		{
			get { return imagePressed; }
			set { imagePressed = value; this.Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = (pressed && imagePressed != null) ? imagePressed : image;
			if (img != null)
			{
				e.Graphics.DrawImage(img, new Rectangle(0, 0, this.Width, this.Height));
			}
			else
			{
				e.Graphics.Clear(this.BackColor);
			}
			// The button's edge, raised or pressed in.
			ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, pressed ? Border3DStyle.Sunken : Border3DStyle.Raised);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			pressed = true;
			this.Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed = false;
			this.Invalidate();
			base.OnMouseUp(e);
		}
	}
}
