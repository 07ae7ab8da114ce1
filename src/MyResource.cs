namespace calc
{
	/// <summary>
	/// Ресурсы программы (MyResource.resx): картинки кнопок "skin", переключателя страниц
	/// "pages" и переключателя радианы/градусы "rad_grad".
	/// </summary>
	internal class MyResource
	{
	}
}
