using System;
using System.IO;
using SkiaSharp;

namespace HeatMap_Calc {
  // Draws the gaze log as images of the screen's size in Assets/log: the heatmap of the gaze points, or the line of their path.
  // It runs on a worker thread, so it calls nothing of Unity's.
  public class Calc_Class {
    // pos: datacount gaze points in screen pixels, y upwards; radius: how far one point spreads
    public void Calc(int[,] pos, int[] resolution, int datacount, int radius, bool heatmap, bool line, bool third, string playDate) {
      int width = resolution[0], height = resolution[1];
      if (heatmap) {
        float[,] weight = new float[width, height];
        float max = 0.0f;
        for (int i = 0; i < datacount; i++) {
          for (int x = Math.Max(0, pos[i, 0] - radius); x <= Math.Min(width - 1, pos[i, 0] + radius); x++) {
            for (int y = Math.Max(0, pos[i, 1] - radius); y <= Math.Min(height - 1, pos[i, 1] + radius); y++) {
              float w = 1.0f - (float)Math.Sqrt((x - pos[i, 0]) * (x - pos[i, 0]) + (y - pos[i, 1]) * (y - pos[i, 1])) / radius;
              if (w > 0.0f) {
                weight[x, y] += w;
                max = Math.Max(max, weight[x, y]);
              }
            }
          }
        }
        using (SKBitmap bitmap = new SKBitmap(width, height)) {
          for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
              if (weight[x, y] > 0.0f) {
                bitmap.SetPixel(x, height - 1 - y, SKColor.FromHsv(240.0f * (1.0f - weight[x, y] / max), 100, 100).WithAlpha(192));
              }
            }
          }
          Save(bitmap, playDate + "_Heatmap.png");
        }
      }
      if (line) {
        using (SKBitmap bitmap = new SKBitmap(width, height))
        using (SKCanvas canvas = new SKCanvas(bitmap))
        using (SKPaint paint = new SKPaint { Color = SKColors.Red, StrokeWidth = 2, IsAntialias = true }) {
          for (int i = 1; i < datacount; i++) {
            canvas.DrawLine(pos[i - 1, 0], height - 1 - pos[i - 1, 1], pos[i, 0], height - 1 - pos[i, 1], paint);
          }
          Save(bitmap, playDate + "_Line.png");
        }
      }
    }

    private static void Save(SKBitmap bitmap, string name) {
      Directory.CreateDirectory("Assets/log");
      using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
      using (FileStream file = File.Create("Assets/log/" + name)) {
        data.SaveTo(file);
      }
    }
  }
}
