namespace GARMERO.MyTools
{
    public static class MyMath
    {
        // An index drawn with chance proportional to its weight.
        public static int GetRandomFromWeights(int seed, float[] weights)
        {
            float total = 0;
            foreach (var w in weights)
            {
                total += w;
            }
            float r = (float)(new System.Random(seed).NextDouble() * total);
            for (int i = 0; i < weights.Length; i++)
            {
                if (r < weights[i])
                {
                    return i;
                }
                r -= weights[i];
            }
            return weights.Length - 1;
        }
    }
}
