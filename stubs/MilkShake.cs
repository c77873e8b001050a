// Stand-in for MilkShake, the camera shaker: there is no camera, so a shake prints one line.
namespace MilkShake
{
    public class ShakeParameters { }
    public class Shaker : UnityEngine.Component
    {
        public void Shake(ShakeParameters shakeData, int? seed) => System.Console.WriteLine($"camera shakes (seed {seed})");
    }
}
