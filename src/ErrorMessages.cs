/// <summary>
/// Holds the player-facing texts for rejected interactions, grouped by the boson involved, plus one
/// notification prefix. The W, Z, Higgs and photon groups each repeat the same gluon, colour,
/// symbol and family checks, each naming its own boson. The photon and gluon groups add checks of
/// their own. The fields are public static strings, not constants, so any code can reassign them at
/// run time.
/// </summary>
public class ErrorMessages
{
    #region ERROR_MESSAGES
    /// <summary>
    /// General messages not tied to one boson: a boson must be among the cards, and three cards are
    /// needed.
    /// </summary>
    public static string BOSON_REQUIRED = "A boson is required";
    public static string THREE_CARD = "Three cards needed for an interaction";

    //W
    public static string W_GLUON = "W Boson: can not interact with Gluon";
    public static string W_COLOR = "W Boson: quarks must have the same colour";
    public static string W_SYMBOL = "W Boson: symbol must be preserved for each part of the transformation";
    /// <summary>
    /// The W family message speaks of leptons, while the Z, Higgs and photon family messages speak
    /// of particles.
    /// </summary>
    public static string W_FAMILY = "W Boson: leptons must belong to the same family";

    //Z
    public static string Z_GLUON = "Z Boson: can not interact with Gluon";
    public static string Z_COLOR = "Z Boson: quarks must have the same colour";
    public static string Z_SYMBOL = "Z Boson: symbol must be preserved for each part of the transformation";
    public static string Z_FAMILY = "Z Boson: particles must belong to the same family";

    //Higgs
    public static string H_GLUON = "Higgs Boson: can not interact with Gluon";
    public static string H_COLOR = "Higgs Boson: quarks must have the same colour";
    public static string H_SYMBOL = "Higgs Boson: symbol must be preserved for each part of the transformation";
    public static string H_FAMILY = "Higgs Boson: particles must belong to the same family";

    //Photon
    public static string PHOTON_GLUON = "Photon Boson: can not interact with Gluon";
    public static string PHOTON_COLOR = "Photon Boson: quarks must have the same colour";
    public static string PHOTON_SYMBOL = "Photon Boson: symbol must be preserved for each part of the transformation";
    public static string PHOTON_FAMILY = "Photon Boson: particles must belong to the same family";
    /// <summary>
    /// Only the photon group has a charge rule, requiring every other particle to be charged.
    /// </summary>
    public static string PHOTON_CHARGE = "Photon Boson: all other particles have to be charged";

    //Gluon
    public static string GLUON_BOSON = "Gluons can not interact with electroweak bosons";
    /// <summary>
    /// The gluon group checks a gluon against other gluons' colours and rejects leptons outright.
    /// </summary>
    public static string GLUON_TRIGLUON = "Gluon Boson: Incompatible Gluon's colours";
    public static string GLUON_FAMILY = "Gluon Boson: particles must belong to the same family";
    public static string GLUON_COLOR = "Gluon Boson: quarks must have the gluon's colours";
    public static string GLUON_SYMBOL = "Gluon Boson: symbol must be preserved for each part of the transformation";
    public static string GLUON_LEPTON = "Gluon Boson: can not interact with lepton";

    #endregion

    #region NOTIFICATIONS
    /// <summary>
    /// Ends with a colon and space, so text appended after it reads as the transformation's detail.
    /// </summary>
    public static string TRANSFORMATION_OK = "Transformation : ";
    #endregion
}
