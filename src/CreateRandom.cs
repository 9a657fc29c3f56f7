using System;

namespace ElosGame
{
    class CreateRandom
    {
        /// <summary>
        /// Seeded once per process; each call then reseeds from this value mixed with the clock.
        /// </summary>
        private static int seed = new Random().Next();

        public static int GetRandom(int min, int max)
        {
            // Multiplying by Ticks can overflow; an unchecked int simply wraps, and Random accepts
            // any seed.
            Random random = new Random(seed * (int)DateTime.Now.Ticks);
            // A zero seed would cancel the clock in the next call, so the next seed is 1 to 9.
            seed = random.Next(1, 10);
            // The max bound is exclusive: GetRandom(1, 8) returns 1 to 7.
            return random.Next(min, max);
        }
    }
}
