/*
 * Declares setId, which accepts a model and property names and returns without changing either.
 */
using telneza.data.model;
using System;

namespace telneza.util.reflection
{
    public static class UtilReflection
    {
        public static void setId(IModelObject model, params string[] properties)
        {
            try
            {
                throw new Exception();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
