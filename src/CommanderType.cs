/// <summary>
/// Declares enumerations for commander kinds, offer states and offer types.
/// </summary>
public enum CommanderType { none, addRank, addExplosives, addElectric, medic, num }

public enum OfferState { closed, open, rewardReady }

public enum OfferType { none, install }
