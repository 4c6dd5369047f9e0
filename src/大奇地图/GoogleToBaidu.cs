/*
 * Shifts tile coordinates between two map tilings using four per-zoom offset tables. Each table
 * holds 18 entries indexed by z - 1, so z must lie between 1 and 18 or the lookup throws
 * IndexOutOfRangeException. X is moved by subtracting the Google offset and adding the Baidu
 * offset. Y is also mirrored, so a larger input y gives a smaller result.
 */
namespace 大奇地图
{
    /// <summary>
    /// 坐标转换
    /// </summary>
    public class GoogleToBaidu
    {

        static int[] baiduX = new int[]
        {
            0,
            0,
            1,
            3,
            6,
            12,
            24,
            49,
            98,
            197,
            395,
            790,
            1581,
            3163,
            6327,
            12654,
            25308,
            50617,
        };

        static int[] baiduY = new int[]
        {
            0,
            0,
            0,
            1,
            2,
            4,
            9,
            18,
            36,
            73,
            147,
            294,
            589,
            1178,
            2356,
            4712,
            9425,
            18851
        };

        static int[] googleX = new int[]
        {
            0,
            1,
            3,
            7,
            13,
            26,
            52,
            106,
            212,
            425,
            851,
            1702,
            3405,
            13489,
            26978,
            27246,
            54492,
            107917,
        };




        static int[] googleY = new int[]
        {
            0,
            0,
            1,
            2,
            5,
            12,
            23,
            47,
            95,
            190,
            380,
            761,
            1522,
            6207,
            12415,
            12183,
            24366,
            47261
        };

        public static void main(string[] args)
        {
        }
        /// <param name="z">地图缩小层级</param>
        public static int googleToBaiduX(int x, int z)
        {
            int baiduxBase = baiduX[z - 1];
            int googlexBase = googleX[z - 1];

            // For z = 5 and x = 20, googleX[4] is 13 and baiduX[4] is 6, so the result is 20 - 13
            // + 6 = 13.
            return x - googlexBase + baiduxBase;
        }


        public static int googleToBaiduY(int y, int z)
        {
            int baiduyBase = baiduY[z - 1];

            // For z = 5 and y = 6, googleY[4] is 5 and baiduY[4] is 2, so the result is 5 + 2 - 6
            // = 1.
            return googleY[z - 1] + baiduyBase - y;
        }

    }
}
