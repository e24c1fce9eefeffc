/*
 * Turns 48-byte UDP packets of six doubles into a pose that is written onto one of two planes and
 * shown in Rhino viewports, with an optional camera move. Solving reads the inputs, opens or
 * closes the socket, and then reapplies the most recent packet. The asynchronous receive loop only
 * stores the latest packet in a field. With auto refresh on, each solve schedules the next one, so
 * the component polls that field without needing new input data. The address and port are edited
 * from the context menu and are only used when listening starts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CanvasUtilities
{
	public class PlaneSyncComponent : GH_Component
	{
		public PlaneSyncComponent() : base(ComponentStrings.Get129(), ComponentStrings.Get129(), ComponentStrings.Get130(), ComponentStrings.Get32(), ComponentStrings.Get47())
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPlaneParameter(ComponentStrings.Get48(), ComponentStrings.Get49(), ComponentStrings.Get131(), GH_ParamAccess.item, Plane.WorldZX);
			pManager.AddBooleanParameter(ComponentStrings.Get132(), ComponentStrings.Get133(), ComponentStrings.Get134(), GH_ParamAccess.item, false);
			pManager.AddBooleanParameter(ComponentStrings.Get135(), ComponentStrings.Get136(), ComponentStrings.Get137(), GH_ParamAccess.item, false);
			pManager.AddBooleanParameter(ComponentStrings.Get47(), ComponentStrings.Get138(), ComponentStrings.Get139(), GH_ParamAccess.item, false);
			pManager.AddBooleanParameter(ComponentStrings.Get140(), ComponentStrings.Get141(), ComponentStrings.Get142(), GH_ParamAccess.item, false);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPlaneParameter(ComponentStrings.Get143(), ComponentStrings.Get144(), ComponentStrings.Get145(), GH_ParamAccess.item);
			pManager.AddPlaneParameter(ComponentStrings.Get146(), ComponentStrings.Get144(), ComponentStrings.Get145(), GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// The swap flag tested here is the one stored by the previous solve, because input 1
			// is read only afterwards. After a toggle, the incoming plane therefore still goes to
			// the old slot for one more solve.
			if (swapPlanes)
			{
				DA.GetData(0, ref secondPlane);
			}
			else
			{
				DA.GetData(0, ref firstPlane);
			}
			DA.GetData(1, ref swapPlanes);
			DA.GetData(2, ref moveCamera);
			DA.GetData(3, ref autoRefresh);
			DA.GetData(4, ref listen);
			// Opening and closing depend only on whether a client exists, so a repeated true or
			// false does not rebind or close twice.
			if (listen && null == udpClient)
			{
				StartListening();
			}
			else if (!listen && null != udpClient)
			{
				StopListening();
			}
			// Runs on every solve, even when no new packet has arrived, so the last stored pose is
			// applied again each time.
			ProcessLatestPacket();
			DA.SetData(0, firstPlane);
			DA.SetData(1, secondPlane);
		}

		private void StartListening()
		{
			IPAddress iPAddress;
			if (IPAddress.TryParse(address, out iPAddress))
			{
				endPoint = new IPEndPoint(iPAddress, port);
				udpClient = new UdpClient();
				// Address reuse with non-exclusive use lets other sockets share the same port.
				// Broadcast is enabled so broadcast datagrams are accepted too.
				udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				udpClient.ExclusiveAddressUse = false;
				udpClient.EnableBroadcast = true;
				try
				{
					udpClient.Client.Bind(endPoint);
				}
				catch (Exception)
				{
					// Without a bound socket no client is kept, so the next solve tries again.
					udpClient.Close();
					udpClient = null;
					throw;
				}
				udpClient.DontFragment = true;
				receiveCallback = new AsyncCallback(OnReceive);
				// Starts the receive loop. OnReceive re-arms it after each datagram.
				udpClient.BeginReceive(receiveCallback, receiveState);
				ScheduleRefresh();
				base.Message = ComponentStrings.Get147() + address;
				return;
			}
			base.Message = ComponentStrings.Get148();
			AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ComponentStrings.Get149());
		}

		private void StopListening()
		{
			udpClient.Close();
			udpClient.Dispose();
			udpClient = null;
			base.Message = ComponentStrings.Get150() + address;
		}

		/// <summary>
		/// Runs on a socket thread. Each datagram replaces the last one, so only the most recent is
		/// kept. EndReceive also overwrites endPoint with the sender's address. Any exception, such
		/// as one raised after the client is closed, is swallowed, and the loop then stops because
		/// BeginReceive is not called again.
		/// </summary>
		private void OnReceive(IAsyncResult result)
		{
			if (udpClient != null)
			{
				try
				{
					lock (syncRoot)
					{
						lastPacket = udpClient.EndReceive(result, ref endPoint);
					}
					udpClient.BeginReceive(receiveCallback, receiveState);
				}
				catch (Exception)
				{
				}
			}
		}

		private void ProcessLatestPacket()
		{
			if (udpClient != null)
			{
				try
				{
					if (lastPacket != null)
					{
						ParsePacket(lastPacket);
					}
					// ScheduleRefresh queues a solution that expires this component. That solve
					// comes back here, so the cycle repeats as long as auto refresh and listening
					// stay on.
					if (autoRefresh)
					{
						ScheduleRefresh();
					}
				}
				catch (Exception)
				{
				}
			}
		}

		private void ParsePacket(byte[] packet)
		{
			// Datagrams of any other length are ignored and leave both planes unchanged.
			if (packet != null && packet.Length != 48)
			{
				return;
			}
			if (BitConverter.IsLittleEndian)
			{
				packet.Reverse();
			}
			// With swapping on, the second plane serves as the reference frame and the first plane
			// receives the pose. Otherwise the roles are reversed.
			if (swapPlanes)
			{
				ApplyPose(ref secondPlane, ref firstPlane, packet, swapPlanes, moveCamera);
				return;
			}
			ApplyPose(ref firstPlane, ref secondPlane, packet, swapPlanes, moveCamera);
		}

		/// <summary>
		/// Rebuilds the pose from scratch each time: it resets the target to WorldZX, applies the
		/// three angles and the position in world space, and then maps the result into the
		/// reference plane's frame. Offsets 0, 8 and 16 hold the position and 24, 32 and 40 hold
		/// the angles. Example, unswapped, with a unit scale of 1: a value of 2 at offset 0 gives
		/// origin X = -2, and 90 at offset 24 gives a first angle of -π/2.
		/// </summary>
		private void ApplyPose(ref Plane reference, ref Plane plane, byte[] packet, bool swapped, bool updateCamera)
		{
			plane = Plane.WorldZX;
			// The transform maps WorldZX onto the reference plane. It must be taken while plane is
			// still WorldZX, before the pose is applied.
			referenceTransform = Transform.PlaneToPlane(plane, reference);
			if (swapped)
			{
				// The signs differ between the two branches. The angle at 24 and the X position
				// are negated only when swapped is false. Roll at 40 is used only when useRoll is
				// set, and its sign is the opposite of yaw's sign.
				plane.Transform(Transform.RotationZYX(BitConverter.ToDouble(packet, 24) * degreesToRadians, useRoll ? (BitConverter.ToDouble(packet, 40) * -degreesToRadians) : 0.0, BitConverter.ToDouble(packet, 32) * degreesToRadians));
				plane.Origin = new Point3d(BitConverter.ToDouble(packet, 0) * SharedHelpers.GetUnitScale(), BitConverter.ToDouble(packet, 16) * -SharedHelpers.GetUnitScale(), BitConverter.ToDouble(packet, 8) * SharedHelpers.GetUnitScale());
			}
			else
			{
				plane.Transform(Transform.RotationZYX(BitConverter.ToDouble(packet, 24) * -degreesToRadians, useRoll ? (BitConverter.ToDouble(packet, 40) * degreesToRadians) : 0.0, BitConverter.ToDouble(packet, 32) * degreesToRadians));
				plane.Origin = new Point3d(BitConverter.ToDouble(packet, 0) * -SharedHelpers.GetUnitScale(), BitConverter.ToDouble(packet, 16) * -SharedHelpers.GetUnitScale(), BitConverter.ToDouble(packet, 8) * SharedHelpers.GetUnitScale());
			}
			plane.Transform(referenceTransform);
			// Flip swaps the X and Y axes and reverses the normal, so the camera below looks along
			// the pre-flip normal.
			plane.Flip();
			if (updateCamera)
			{
				SharedHelpers.GetDocument().Views.ActiveView.ActiveViewport.SetCameraLocation(plane.Origin, true);
				SharedHelpers.GetDocument().Views.ActiveView.ActiveViewport.SetCameraDirection(-plane.Normal, true);
				// Rolls the camera about the plane normal by the angle between the plane's Y axis
				// and the camera's X axis, minus π/2. If they are already perpendicular, the angle
				// is π/2 and no roll is applied.
				SharedHelpers.GetDocument().Views.ActiveView.ActiveViewport.Rotate(Vector3d.VectorAngle(plane.YAxis, SharedHelpers.GetDocument().Views.ActiveView.ActiveViewport.CameraX) - halfPi, plane.Normal, SharedHelpers.GetDocument().Views.ActiveView.ActiveViewport.CameraLocation);
			}
		}

		public override bool AppendMenuItems(ToolStripDropDown toolStripDropDown)
		{
			base.Menu_AppendRuntimeMessages(toolStripDropDown);
			base.Menu_AppendPreviewItem(toolStripDropDown);
			// AutoClose is turned off while the pointer is over the menu, so typing in the text
			// boxes does not close it.
			toolStripDropDown.MouseEnter += delegate(object obj, EventArgs args)
			{
				toolStripDropDown.AutoClose = false;
			};
			toolStripDropDown.MouseLeave += delegate(object obj, EventArgs args)
			{
				toolStripDropDown.AutoClose = true;
			};
			GH_DocumentObject.Menu_AppendCustomItem(toolStripDropDown, SharedHelpers.CreateLabel(ComponentStrings.Get151()));
			// Valid text is stored at once and shown in black. Invalid text turns orange and keeps
			// the previous address.
			ToolStripTextBox addressTextBox = GH_DocumentObject.Menu_AppendTextItem(toolStripDropDown, address, null, delegate(GH_MenuTextBox t, string s)
			{
				if (IPAddress.TryParse(s, out _))
				{
					t.TextBoxItem.ForeColor = Color.Black;
					address = t.Text;
					return;
				}
				t.TextBoxItem.ForeColor = Color.Orange;
			}, false);
			addressTextBox.TextBoxTextAlign = HorizontalAlignment.Center;
			// Both boxes are disabled while a socket is bound, because changes only take effect
			// when StartListening runs next.
			addressTextBox.Enabled = (udpClient == null || !udpClient.Client.IsBound);
			addressTextBox.ToolTipText = ComponentStrings.Get152();
			addressTextBox.KeyDown += delegate(object obj, KeyEventArgs args)
			{
				if (args.KeyCode == Keys.Enter)
				{
					toolStripDropDown.Close();
				}
			};
			ToolStripTextBox portTextBox = GH_DocumentObject.Menu_AppendTextItem(toolStripDropDown, port.ToString(), null, delegate(GH_MenuTextBox t, string s)
			{
				int newPort;
				// Any integer is accepted here, and the value is only checked when the socket
				// binds.
				if (int.TryParse(s, out newPort))
				{
					t.TextBoxItem.ForeColor = Color.Black;
					port = newPort;
					return;
				}
				t.TextBoxItem.ForeColor = Color.Orange;
			}, false);
			portTextBox.TextBoxTextAlign = HorizontalAlignment.Center;
			portTextBox.Enabled = (udpClient == null || !udpClient.Client.IsBound);
			portTextBox.ToolTipText = ComponentStrings.Get153();
			portTextBox.KeyDown += delegate(object obj, KeyEventArgs args)
			{
				if (args.KeyCode == Keys.Enter)
				{
					toolStripDropDown.Close();
				}
			};
			return true;
		}

		public override void AddedToDocument(GH_Document doc)
		{
			// The document and the preview sizes are refreshed here and in both handlers, because
			// the unit scale can change when another file opens or the document properties change.
			SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
			UpdatePreviewGeometry();
			RhinoDoc.DocumentPropertiesChanged += OnDocumentPropertiesChanged;
			RhinoDoc.EndOpenDocument += OnEndOpenDocument;
		}

		public override void RemovedFromDocument(GH_Document doc)
		{
			// Unsubscribes the static Rhino events, so the removed component is no longer called
			// by them.
			RhinoDoc.DocumentPropertiesChanged -= OnDocumentPropertiesChanged;
			RhinoDoc.EndOpenDocument -= OnEndOpenDocument;
			// The socket is closed so the port is freed when the component is deleted, and the
			// field is cleared so a restored component listens again.
			if (udpClient != null)
			{
				udpClient.Close();
				udpClient.Dispose();
				udpClient = null;
			}
		}

		private void OnEndOpenDocument(object obj, DocumentOpenEventArgs args)
		{
			SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
			UpdatePreviewGeometry();
			ScheduleRefresh();
		}

		private void OnDocumentPropertiesChanged(object obj, DocumentEventArgs args)
		{
			SharedHelpers.SetDocument(RhinoDoc.ActiveDoc);
			UpdatePreviewGeometry();
			ScheduleRefresh();
		}

		public override bool IsPreviewCapable
		{
			get
			{
				return true;
			}
		}

		private void UpdatePreviewGeometry()
		{
			// Every size is multiplied by GetUnitScale. With a scale of 10, the box is 50 wide and
			// 50 deep along the normal, and the drawn surfaces span ±250.
			Interval interval = new Interval(-2.5f * SharedHelpers.GetUnitScale(), 2.5f * SharedHelpers.GetUnitScale());
			previewBox = new Box(firstPlane, interval, interval, new Interval(0f * SharedHelpers.GetUnitScale(), 5f * SharedHelpers.GetUnitScale()));
			surfaceInterval = new Interval(-25f * SharedHelpers.GetUnitScale(), 25f * SharedHelpers.GetUnitScale());
		}

		public override void DrawViewportWires(IGH_PreviewArgs args)
		{
			// The box follows only the first plane, while a surface and a dot are drawn for each
			// plane.
			previewBox.Plane = firstPlane;
			args.Display.DrawBox(previewBox, boxColor);
			args.Display.DrawSurface(new PlaneSurface(firstPlane, surfaceInterval, surfaceInterval), surfaceColor, 1);
			args.Display.DrawDot(firstPlane.Origin, ComponentStrings.Get154());
			args.Display.DrawSurface(new PlaneSurface(secondPlane, surfaceInterval, surfaceInterval), surfaceColor, 1);
			args.Display.DrawDot(secondPlane.Origin, ComponentStrings.Get155());
		}

		private void ScheduleRefresh()
		{
			// The delay is 1 ms. The callback expires this component, so the scheduled solution
			// re-solves it.
			Instances.ActiveCanvas.Document.ScheduleSolution(1, OnScheduledSolution);
		}

		protected override Bitmap Icon
		{
			get
			{
				return ComponentIcons.PlaneSyncIcon();
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid(ComponentStrings.Get156());
			}
		}

		private void OnScheduledSolution(GH_Document doc)
		{
			ExpireSolution(false);
		}

		private readonly object syncRoot = new object();

		private UdpClient udpClient;

		private IPEndPoint endPoint;

		private object receiveState;

		private AsyncCallback receiveCallback;

		/// <summary>
		/// Written under syncRoot by the receive thread and read by the solve thread. It stays set
		/// after listening stops.
		/// </summary>
		private byte[] lastPacket;

		private bool listen;

		private bool autoRefresh;

		private bool swapPlanes;

		private bool moveCamera;

		private Transform referenceTransform;

		private Box previewBox;

		private string address = ComponentStrings.Get128();

		private int port = 4242;

		private bool useRoll = true;

		private Plane secondPlane = Plane.WorldZX;

		private Plane firstPlane = Plane.WorldZX;

		private double degreesToRadians = 0.017453292519943295;

		private double halfPi = RhinoMath.HalfPI;

		private Color boxColor = Color.OrangeRed;

		private Color surfaceColor = Color.White;

		/// <summary>
		/// Holds ±1 scaled until UpdatePreviewGeometry replaces it with ±25 when the component is
		/// added to a document.
		/// </summary>
		private Interval surfaceInterval = new Interval(-1f * SharedHelpers.GetUnitScale(), 1f * SharedHelpers.GetUnitScale());
	}
}
