/// <summary>
/// What CommerceController hands to NativeXController to be credited through (BankPanel, which
/// has addMoneyNativeX). Nothing calls it through this interface, so it names no members.
/// </summary>
public interface INativeXMonetization
{
}

/// <summary>
/// What CommerceController hands to SuperSonicController to be credited through (BankPanel, which
/// has addMoneySuperSonic). Nothing calls it through this interface, so it names no members.
/// </summary>
public interface ISuperSonicMonetization
{
}
