/*
 * Platform service contract with a single parameterless CloseApp method.
 */
namespace CaldeNo.DepServices {
    public interface ICloseApplication {
        void CloseApp();
    }
}
