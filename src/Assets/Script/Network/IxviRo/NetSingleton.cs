/*
 * Gives each type T one lazily created shared instance, built through Activator on the first
 * Instance read.
 */
using System;

namespace IxviRo
{
	public abstract class NetSingleton<T> where T : class, new()
	{
		private static T m_instance;

		protected NetSingleton()
		{
		}

		public static T Instance
		{
			get
			{
				if( m_instance == null )
				{
					m_instance = Activator.CreateInstance<T>();
				}
				return m_instance;
			}
		}
	}
}
