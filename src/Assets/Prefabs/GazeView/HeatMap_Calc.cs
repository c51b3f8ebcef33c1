namespace HeatMap_Calc {
  public class Calc_Class {
    public void Calc(int[,] pos, int[] resolution, int datacount, int radius, bool heatmap, bool line, bool third, string playDate) {
    }
  }
}
