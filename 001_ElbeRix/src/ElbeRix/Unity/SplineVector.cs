/*
 * Resamples a 2D point list into a smooth curve: points are parameterized by cumulative chord
 * length scaled to 0..1, a natural cubic spline in that parameter is fitted to x and to y
 * separately, and both are evaluated at evenly spaced parameter values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ElbeRix.Unity
{
    public class SplineVector
    {
        public static List<Vector2> Make(List<Vector2> src,int div)
        {
            // Fewer than three points are returned as the same list instance, not resampled.
            if (src.Count < 3) return src;
            float[] p;
            float[] kxvec;
            float[] kyvec;
            float[] vx;
            float[] vy;
            int j;
                
                vx=new float[src.Count];
                vy=new float[src.Count];
                p=new float[src.Count];
                kxvec=new float[src.Count];
                kyvec=new float[src.Count];
                for(j = 0; j < src.Count; j++)
                {
                    vx[j] = src[j].x;
                    vy[j] = src[j].y;
                }				
                List<Vector2> targetPath=new List<Vector2>();
                maketable2(p, vx, vy, kxvec, kyvec);
                // Produces src.Count*div+1 samples with t running from 0 to 1 inclusive; e.g. 4
                // points and div 5 give 21 samples at t = j/20.
                for(j = 0; j <= src.Count * div; j++)
                {
                    targetPath.Add(
                        Spline2((float)j / (src.Count * div), p,
                            vx, vy, kxvec, kyvec));
                }
                return targetPath;
            
        }
        static void maketable2(float[] p,float[] x, float[] y, float[] a, float[] b)
        {
            int j, n;
            n = x.Length;
            p[0] = 0;
            // p[j] is the distance along the polyline up to point j; the next loop scales it so
            // p[0]=0 and p[n-1]=1.
            for(j = 1; j < n; j++)
            {
                float xt = x[j] - x[j - 1];
                float yt = y[j] - y[j - 1];
                p[j] = p[j - 1] + Mathf.Sqrt(xt * xt + yt * yt);
            }
            for(j = 1; j < n; j++)
            {
                p[j] /= p[n - 1];
            }
            maketable(p,x, a);
            maketable(p,y, b);
        }

        static void maketable(float[] x, float[] y, float[] z)
        {
            int i, n = x.Length;
            float[] h = new float[n];
            float[] p = new float[n];
            
            // Natural end conditions; z ends up as one sixth of the second derivative at each
            // knot, which is the scaling spline() expects.
            z[0] = z[n - 1] = 0;
            
            for(i = 0; i < n - 1; i++)
            {
                h[i] = x[i + 1] - x[i];
                // p[i+1] holds segment i's slope until the elimination overwrites it with a pivot,
                // so each slope is read first.
                p[i + 1] = (y[i + 1] - y[i]) / h[i];
            }
            z[1] = p[2] - p[1] - h[0] * z[0];
            p[1] = 2 * (x[2] - x[0]);
            for(i = 1; i < n - 2; i++)
            {
                float t = h[i] / p[i];
                z[i + 1] = p[i + 2] - p[i + 1] - z[i] * t;
                p[i + 1] = 2 * (x[i + 2] - x[i]) - h[i] * t;
            }
            z[n - 2] -= h[n - 2] * z[n - 1];
            
            for(i = n - 2; i > 0; i--)
            {
                z[i] = (z[i] - h[i] * z[i + 1]) / p[i];
            }
            
        }
        
        static Vector2 Spline2(float t, float[] p,float[] x, float[] y, float[] a, float[] b)
        {
            Vector2 PosXY=Vector2.zero;
            PosXY.x = spline(t, p, x, a);
            PosXY.y = spline(t, p, y, b);
            return PosXY;
        }
        
        static float spline(float t, float[] x, float[] y, float[] z)
        {
            int n = x.Length;
            int i = 0;
            int m = n-1;
            
            while (i<m) {
                int k=(i + m)/2;
                
                // Binary search for the first knot not below t, then step back one: knots 0, 0.5,
                // 1 with t = 0.75 give segment 1, w = 0.25.
                if (x[k]<t) {
                    i=k+1;
                } else {
                    m=k;
                }
            }
            
            if (i > 0) i--;
            
            float w;
            float h=x[i+1]-x[i];
            w=t-x[i];
            return (((z[i+1]-z[i])*w/h+z[i]*3)*w+((y[i+1]-y[i])/h-(z[i]*2+z[i+1])*h))*w+y[i];
        }
   }
}
