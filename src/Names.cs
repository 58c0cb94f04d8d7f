/*
 * Enums classifying cards by particle type, mass family and interaction force.
 */
using UnityEngine;

public enum TypeEnum { Quark, Lepton, Antiquark, Antilepton, W, Z, Photon, Gluon, Higgs };


public enum FamilyEnum { Light, Medium, Heavy, Boson };
public enum InteractionFlag { WEAK, STRONG, ELEC};
