/*
 * Builds a closed ring of 100000 points around a centre by stepping the angle in equal increments
 * of 2π/100000. Each point adds cos(theta) × radius to the latitude and sin(theta) × radius to the
 * longitude, so the radius is in degrees and applies equally to both axes. CreateCircle wraps the
 * ring in a styled GMap polygon, while getlistfromcenterAndradius returns the bare points. At
 * theta 0 the first point is (center.Lat + radius, center.Lng), and the ring then moves towards
 * increasing longitude.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace 大奇地图
{
    public static class CirclePolygon
    {
        public static GMapPolygon CreateCircle(PointLatLng center, double radius, string name,
            Color strokeColor, int strokeWidth, Color fillColor)
        {
            List<PointLatLng> points = new List<PointLatLng>();

            double seg = Math.PI * 2 / 100000;
            for (int i = 0; i < 100000; i++)
            {
                double theta = i * seg;
                double newLat = center.Lat + Math.Cos(theta) * radius;
                double newLng = center.Lng + Math.Sin(theta) * radius;
                points.Add(new PointLatLng(newLat, newLng));
            }

            GMapPolygon polygon = new GMapPolygon(points, name);
            polygon.Stroke.Color = strokeColor;
            polygon.Stroke.Width = strokeWidth;
            polygon.Fill = new SolidBrush(fillColor);

            return polygon;
        }
        public static List<PointLatLng>  getlistfromcenterAndradius(PointLatLng center, double radius)
        {
            List<PointLatLng> points = new List<PointLatLng>();

            double seg = Math.PI * 2 / 100000;
            for (int i = 0; i < 100000; i++)
            {
                double theta = i * seg;
                double newLat = center.Lat + Math.Cos(theta) * radius;
                double newLng = center.Lng + Math.Sin(theta) * radius;
                points.Add(new PointLatLng(newLat, newLng));
            }
            return points;

        }
    }
}
