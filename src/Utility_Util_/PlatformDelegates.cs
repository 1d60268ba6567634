public delegate void DelegateInappBuyResult(bool result);
public delegate void GpgsResult(bool result);
