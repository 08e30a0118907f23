/// <summary>
/// Purchase dialog modes: buy hard currency, buy soft currency, or convert hard to soft.
/// </summary>
public enum EDialogPurchaseCurrencyMode
{
  HardCurrencyMode = 0,
  SoftCurrencyMode,
  ConvertHardToSoftMode,
};
