namespace Valmevia
{
    /// <summary>
    /// Empty class with no members.
    /// </summary>
    public class CameraController
    {
        public CameraController() { }
    }
}
