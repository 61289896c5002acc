// Stands in for the path-finding asset's grid point (NesScripts.Controls.PathFind.Point).
namespace NesScripts.Controls.PathFind {
    public class Point {
        public int x, y;

        public Point(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
}
