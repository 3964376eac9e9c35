#pragma warning disable 1591

namespace LogoQuiz3DAndroid
{
	/// <summary>Auto-generated class containing Android resource references.</summary>
    public partial class Resource
    {
		public partial class Style
		{
			static Style() { Android.Runtime.ResourceIdManager.UpdateIdValues(); }
			private Style() {}
		}
    }
}
