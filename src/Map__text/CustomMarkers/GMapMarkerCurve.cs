/*
 * Defines a serializable marker that draws a blue line from its own local position to point2.
 * Stroke and Fill are disposable drawing objects that Dispose releases before disposing the base
 * marker. Serialization writes and reads only the base marker's data.
 */
using GMap.NET.WindowsForms;
using GMap.NET;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;
using System.Security.Permissions;
namespace Map__text.CustomMarkers
{
    [Serializable]
    public class GMapMarkerCurve : GMapMarker, ISerializable
    {
        public int Radius;
        public GPoint point1;
        public GPoint point2;
        [NonSerialized]
        public Pen Stroke = new Pen(Color.FromArgb(155, Color.MidnightBlue));
        [NonSerialized]
        public Brush Fill = new SolidBrush(Color.FromArgb(155, Color.AliceBlue));
        public bool IsFilled = true;

        public GMapMarkerCurve(PointLatLng p1, GPoint p2)
            : base(p1)
        {
            // Only point2 is set here; Radius and point1 keep their default values.
            point2 = p2;
        }

        public override void OnRender(Graphics g)
        {
            // A new pen is created and disposed on every render call.
            Pen p = new Pen(Color.Blue, 2);
            // point2 is used directly as pixel coordinates, with no conversion from latitude and
            // longitude.
            g.DrawLine(p, LocalPosition.X, this.LocalPosition.Y, (float)point2.X, (float)point2.Y);
            p.Dispose();
        }
        public override void Dispose()
        {
            // Setting each field to null after disposing it makes repeated Dispose calls harmless.
            if (Stroke != null)
            {
                Stroke.Dispose();
                Stroke = null;
            }

            if (Fill != null)
            {
                Fill.Dispose();
                Fill = null;
            }

            base.Dispose();
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // No fields of this class are added, so point2, Radius and IsFilled are not stored.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Field initializers still run here, so Stroke and Fill are recreated after
        /// deserialization.
        /// </summary>
        protected GMapMarkerCurve(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
