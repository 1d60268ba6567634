public enum ShopCategory
{
	None,
	Gold,
	Cash,
	Package,
	// == Max
	Max
}

// 이름 = 상품 아이디
public enum CashPruductIndex
{
	crystal50,
	crystal120,
	crystal270,
	crystal600,
	crystal2000,
	crystal3600,
	crystal8000,
	vipticket,
	// == Max
	Max
}
