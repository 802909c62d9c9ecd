/*
 * Fixed Spanish texts for the view models: alert titles, button captions, connection, password,
 * profile, card and support messages, home-screen lines and a support phone number.
 */
namespace CYROTRA.App.Maui.ViewModel.Resource;

/// <summary>
/// The texts the view models show. LoginViewModel, LogoutViewModel and PassChangeViewModel alias
/// this class as ResourcesVm; the other view models reach it through <see cref="ResourcesVm"/>.
/// </summary>
public class Resource
{
    /// <summary>
    /// Every member is const, so each assembly that uses one copies its value when it is built, and
    /// changing a text means rebuilding those assemblies.
    /// </summary>
    public const string TittleAtention = "Atención";
    public const string TittleMessage = "Mensaje";
    /// <summary>
    /// ButtonOk and ButtonAccept hold the same text, and changing one does not change the other.
    /// </summary>
    public const string ButtonOk = "Aceptar";
    public const string ButtonCancel = "Cancelar";
    public const string ButtonAccept = "Aceptar";
    public const string MsjInternetFail = "No hay conexión a internet. Verifique su conexión e intente nuevamente.";
    public const string MsjForgotPassSend = "Ingrese su correo electrónico para recibir una contraseña temporal.";
    public const string InvalidChangePass = "La contraseña actual es incorrecta.";
    /// <summary>
    /// Kept as bare digits, with no spaces, dashes or prefix.
    /// </summary>
    public const string CostumerServicePhone = "8002976872";
    public const string MsjAppPhoneError = "No se pudo abrir la aplicación de teléfono.";
    public const string HomeCyrotraText1 = "Consulte el saldo y el consumo de sus contratos.";
    public const string HomeCyrotraText2 = "Recargue y pague sus recibos con su tarjeta.";
    public const string HomeCyrotraText3 = "Descargue sus recibos y revise su historial de pagos.";
    public const string HomeCyrotraText4 = "Reporte fallas y solicite servicios desde su teléfono.";
    public const string ValidateCardText1 = "Para validar su tarjeta enviamos un código a su correo electrónico.";
    public const string ValidateCardText2 = "Ingrese el código recibido.";
    public const string ValidateCardText3 = "Una vez validada podrá usarla en sus pagos.";
    public const string MsgValidateCard = "La tarjeta fue validada correctamente.";
    public const string TittleMsjUpdate = "Actualizar perfil";
    public const string MsjUpdateSuccess = "Sus datos fueron actualizados correctamente.";
    public const string TittleDeleteProfile = "Eliminar cuenta";
    public const string MsjDeleteProfile = "¿Desea eliminar su cuenta? Esta acción no se puede deshacer.";
    public const string MsjDeleteProfileSuccess = "Su cuenta fue eliminada.";
    public const string MsjSaveSucess = "Registro exitoso. Enviamos un código de activación a su correo electrónico.";
    public const string MsjsAccountCreate = "Su cuenta fue activada. Ya puede iniciar sesión.";
    /// <summary>
    /// The text confirms that a fault report was recorded; it does not report a failed save.
    /// </summary>
    public const string MsjSaveFailure = "Su reporte de falla fue registrado.";
    public const string MsjSaveService = "Su solicitud de servicio fue registrada.";
    /// <summary>
    /// This text only tells the user about the 10-character minimum; nothing here checks the length
    /// of a description.
    /// </summary>
    public const string TextHelperDescription = "La descripción debe tener al menos 10 caracteres.";
}
