/*
 * Platform service contract with three orientation-forcing calls, none taking arguments.
 */
namespace CaldeNo.DepServices {
    public interface IOrientationHandler {
        void ForceUnspecified();

        void ForcePortrait();

        void ForceLandscape();
    }
}
