/*
 * Lists three named font size choices: small, medium and large.
 */
namespace CaldeNo.CustomRenderer {
    public enum FontSizeEnum {
        Small,
        Medium,
        Large
    }
}
