// Stand-in for the published RectTracker control (outside code, in no registry here), written from
// AddNewForm's calls: a frame with eight handles around the target control, just behind it;
// dragging the frame moves the target, dragging a handle resizes it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class RectTracker : Control
{
	private const int intHandle = 7;
	private Control controlTarget;
	// -1 nothing, 0-7 a handle clockwise from the top left corner, 8 the frame (move).
	private int intDrag = -1;
	private Point pointDragStart;
	private Rectangle rectangleStart;

	public RectTracker()
	{
		this.Name = "RectTracker";
		this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
	}

	public RectTracker(Control paramTarget) : this()
	{
		controlTarget = paramTarget;
	}

	/// <summary>Puts the frame around the target's current bounds.</summary>
	public void Draw()
	{
		if (controlTarget == null)
		{
			return;
		}
		this.Bounds = Rectangle.Inflate(controlTarget.Bounds, intHandle, intHandle);
		// The target stays in front of the frame, so it is seen and clicked inside it; the frame
		// and its handles show in the margin around it.
		controlTarget.BringToFront();
		this.Invalidate();
	}

	private Rectangle[] Handles()
	{
		int w = this.Width - intHandle, h = this.Height - intHandle, mx = w / 2, my = h / 2;
		Point[] points = { new Point(0, 0), new Point(mx, 0), new Point(w, 0), new Point(w, my),
			new Point(w, h), new Point(mx, h), new Point(0, h), new Point(0, my) };
		Rectangle[] rectangles = new Rectangle[8];
		for (int i = 0; i < 8; i++)
		{
			rectangles[i] = new Rectangle(points[i], new Size(intHandle, intHandle));
		}
		return rectangles;
	}

	private int HitTest(Point paramPoint)
	{
		Rectangle[] handles = Handles();
		for (int i = 0; i < handles.Length; i++)
		{
			if (handles[i].Contains(paramPoint))
			{
				return i;
			}
		}
		return 8;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		e.Graphics.Clear(this.Parent != null ? this.Parent.BackColor : SystemColors.Control);
		using (Pen pen = new Pen(Color.Black))
		{
			pen.DashStyle = DashStyle.Dash;
			e.Graphics.DrawRectangle(pen, intHandle / 2, intHandle / 2, this.Width - intHandle, this.Height - intHandle);
		}
		foreach (Rectangle handle in Handles())
		{
			e.Graphics.FillRectangle(Brushes.Black, handle);
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		if (controlTarget == null || e.Button != MouseButtons.Left)
		{
			return;
		}
		intDrag = HitTest(e.Location);
		pointDragStart = Control.MousePosition;
		rectangleStart = controlTarget.Bounds;
		this.Capture = true;
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (intDrag < 0)
		{
			Cursor[] cursors = { Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE,
				Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE, Cursors.SizeAll };
			this.Cursor = cursors[HitTest(e.Location)];
			return;
		}
		int dx = Control.MousePosition.X - pointDragStart.X;
		int dy = Control.MousePosition.Y - pointDragStart.Y;
		controlTarget.Bounds = Track(rectangleStart, intDrag, dx, dy);
		Draw();
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		intDrag = -1;
		this.Capture = false;
	}

	/// <summary>The bounds after dragging part <paramref name="paramPart"/> by (dx, dy).</summary>
	private static Rectangle Track(Rectangle paramStart, int paramPart, int dx, int dy)
	{
		int left = paramStart.Left, top = paramStart.Top, right = paramStart.Right, bottom = paramStart.Bottom;
		if (paramPart == 8)
		{
			return new Rectangle(left + dx, top + dy, paramStart.Width, paramStart.Height);
		}
		if (paramPart == 0 || paramPart == 6 || paramPart == 7) left = Math.Min(left + dx, right - 1);
		if (paramPart == 2 || paramPart == 3 || paramPart == 4) right = Math.Max(right + dx, left + 1);
		if (paramPart == 0 || paramPart == 1 || paramPart == 2) top = Math.Min(top + dy, bottom - 1);
		if (paramPart == 4 || paramPart == 5 || paramPart == 6) bottom = Math.Max(bottom + dy, top + 1);
		return Rectangle.FromLTRB(left, top, right, bottom);
	}
}
