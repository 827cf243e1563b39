// The rows of the game's tables, filled by TableManager from Resources/Table.
namespace TBL.Unit
{
    /// <summary>
    /// Every Values class needs a parameterless constructor and public fields named exactly like
    /// its CSV header cells, because TableManager sets them by reflection; the key column has no
    /// field.
    /// </summary>
    public static class Sheet1
    {
        public class Values
        {
            public int Name;
            public int Hp;
            public int Power;
            public float Speed;
            public int Reload;
            public float Range;
            public int Price;
        }
    }
}

namespace TBL.UserLevel
{
    public static class Base
    {
        public class Values
        {
            public int Fuel;
            public int Damage;
            public float Speed;
            public int Reload;
            public float Range;
        }
    }
}

namespace TBL.Upgrade
{
    public static class Sheet1
    {
        public class Values
        {
            public int Fuel;
            public int Power;
            public int Speed;
            public int Reload;
            public int Range;
        }
    }
}

namespace TBL.ItemShop
{
    public static class Base
    {
        public class Values
        {
            public int PriceMedal;
            public int PriceCoin;
        }
    }

    public static class ProductList
    {
        public class Values
        {
            public int PriceCoin;
            public int PriceMedal;
        }
    }

    public static class ExchangeShop
    {
        public class Values
        {
            public int PriceCoin;
            public int PriceMedal;
            public int Coin;
        }
    }
}

namespace TBL.Local
{
    public static class Base
    {
        public class Values
        {
            public string Text;
        }
    }
}
