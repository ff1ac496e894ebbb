/*
 * Declares choosing one object from an array of entities.
 */
using System;
namespace com.dalrilia.openkernel.http
{
	public interface IOKLoadBalancer
	{
        Object loadBalance(Object[] entities);
	}
}
