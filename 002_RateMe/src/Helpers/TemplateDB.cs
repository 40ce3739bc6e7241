/*
 * Keeps a SQLite table of rating templates, each a category number plus five image slots, and
 * offers helpers that turn drawables into raw pixel bytes and join byte arrays. CreateDB is the
 * entry point. Inside one transaction it creates the Template and TemplateImage tables. Only when
 * the Template table is empty does it seed 84 templates through AddTemplate and then write a
 * preference flag. AddTemplate writes the five image rows, then the template row, then the link
 * between them, so GetAllTemplates and GetTemplate return templates with their images filled in.
 * Images are stored as drawable resource entry names rather than pixels, and the class holds no
 * fields of its own: all state lives in the database reached through DatabaseHelper.Db() and in
 * the preferences store.
 */
using Android.Content;
using Android.Graphics;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace RateMe.Helpers
{
    /// <summary>
    /// Static helper with no instance state. Every method reaches storage through
    /// DatabaseHelper.Db(), so the tables that CreateDB creates must exist before AddTemplate,
    /// GetAllTemplates or GetTemplate query them.
    /// </summary>
    public static class TemplateDB
    {
        /// <summary>
        /// Names for the category numbers stored in Template.Category and TemplateImage.Category.
        /// The members take the implicit values 0 to 4 in declaration order, and CreateDB passes
        /// those numbers as plain ints. Reordering or inserting a member here would therefore
        /// change which name matches rows already stored.
        /// </summary>
        public enum TemplateCategory
        {
            /// <summary>
            /// Value 0. CreateDB seeds 30 templates under it, and GetTemplate falls back to the
            /// lowest-Id template of this category when the requested Id is not found.
            /// </summary>
            Emojis,
            /// <summary>
            /// Value 1. CreateDB seeds the 31 ic_stars templates and the single ic_circle_0
            /// template under this number, 32 in all.
            /// </summary>
            Stars,
            /// <summary>
            /// Value 2. Seeded with six templates, each repeating one ic_hearts drawable in all
            /// five slots.
            /// </summary>
            Hearts,
            /// <summary>
            /// Value 3. Seeded with 15 templates, each made of five different ic_characters
            /// drawables.
            /// </summary>
            Characters,
            /// <summary>
            /// Value 4. Seeded with exactly one template.
            /// </summary>
            Emotions
        }

        /// <summary>
        /// Joins the given arrays end to end into one new array, keeping argument order: {1, 2} and
        /// {3} give {1, 2, 3}. With no arguments the result is an empty array, and the input arrays
        /// are left unchanged.
        /// </summary>
        public static byte[] ConcatByteArrays(params byte[][] arrays)
        {
            // SelectMany walks each array in turn and ToArray copies the flattened sequence, so
            // the result length is the sum of the input lengths.
            return arrays.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// List form of ConcatByteArrays with the same ordering rule. The list [{9}, {}, {7, 8}]
        /// yields {9, 7, 8}, because an empty inner array contributes nothing.
        /// </summary>
        public static byte[] ConcatByteList(List<byte[]> list)
        {
            // An empty list gives an empty array; the list and its arrays are only read, never
            // modified.
            return list.SelectMany(a => a).ToArray();
        }

        /// <summary>
        /// Rasterises the drawable with the given resource id into a new ARGB_8888 bitmap at the
        /// drawable's intrinsic size, loading it with the passed context.
        /// </summary>
        public static Bitmap GetBitmapFromVectorDrawable(Context context, int drawableId)
        {
            // ContextCompat.GetDrawable resolves the resource through the given context, so that
            // context's resources and theme are the ones applied.
            var drawable = ContextCompat.GetDrawable(context, drawableId);

            // Only below API 21 (Lollipop) is the drawable wrapped and mutated before drawing; on
            // newer versions it is drawn exactly as loaded.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                // DrawableCompat.Wrap returns a compat wrapper, and Mutate gives that wrapper
                // state of its own instead of state shared with other drawables loaded from the
                // same resource. The wrapped object replaces the original for the rest of the
                // method, so bounds and drawing below apply to it.
                drawable = DrawableCompat.Wrap(drawable).Mutate();
            }

            // The bitmap takes its size from the drawable's intrinsic width and height. ARGB_8888
            // stores four bytes per pixel, so a 24 by 24 drawable gives a bitmap of 24 × 24 × 4 =
            // 2304 bytes.
            var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            // The Canvas is only a drawing surface over the bitmap and is disposed at the end of
            // the block, while the bitmap itself stays alive to be returned.
            using (var canvas = new Canvas(bitmap))
            {
                // A drawable's bounds start out empty, so without this call Draw would paint
                // nothing. Setting them to the whole canvas, which here equals the intrinsic size,
                // makes the drawable fill the bitmap exactly.
                drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
                // After Draw returns, the rendered pixels are held in the bitmap, not in the
                // canvas.
                drawable.Draw(canvas);
            }

            // Returned undisposed, so the caller owns it and must dispose it, as
            // DrawableToByteArray does with its using block.
            return bitmap;
        }

        /// <summary>
        /// Returns the raw pixel bytes of a drawable resource, rendered by
        /// GetBitmapFromVectorDrawable with AppState.ApplicationState as the context. The bytes
        /// carry no width, height or format header, so a reader must already know the dimensions
        /// and the four-bytes-per-pixel ARGB_8888 layout to rebuild an image. A 24 by 24 drawable,
        /// for example, gives 2304 bytes.
        /// </summary>
        public static byte[] DrawableToByteArray(int resourceId)
        {
            // The using block disposes the bitmap once its pixels have been copied into the
            // managed array, so nothing from the rendering outlives this call except the returned
            // bytes.
            using (var bitmap = GetBitmapFromVectorDrawable(AppState.ApplicationState, resourceId))
            {
                // ByteCount is the bitmap's full pixel size in bytes. Both the managed array and
                // the NIO buffer are sized from it, so every pixel fits with nothing left over.
                var size = bitmap.ByteCount;
                // Managed destination for the pixels, exactly ByteCount long.
                var buffer = new byte[size];
                // CopyPixelsToBuffer writes into a Java buffer rather than a .NET array, so an
                // intermediate ByteBuffer of the same size is allocated first.
                var byteBuffer = Java.Nio.ByteBuffer.Allocate(size);
                // Copies every pixel into the buffer and leaves its position at the end of the
                // written data.
                bitmap.CopyPixelsToBuffer(byteBuffer);
                // Rewind moves the position back to 0. Without it, the following Get would start
                // at the end, find no bytes remaining and throw BufferUnderflowException instead
                // of filling the array.
                byteBuffer.Rewind();

                // Bulk Get fills the whole managed array from the buffer in one call, since both
                // have the same length.
                byteBuffer.Get(buffer);

                return buffer;
            }
        }

        /// <summary>
        /// Creates one template of the given category and stores it with its images. When images is
        /// given, its first five entries become the five TemplateImage rows in list order, and
        /// entries after the fifth are ignored. The category is copied onto the template and onto
        /// each image row.
        /// </summary>
        public static void AddTemplate(int category, List<string> images)
        {
            // The category is kept as a plain int. CreateDB passes the TemplateCategory values as
            // their numbers, 0 to 4.
            var template = new Template { Category = category };

            if (images != null)
            {
                // Each slot keeps the string it was given, which in CreateDB is a drawable
                // resource entry name such as "ic_stars_3". Duplicates are allowed: the hearts and
                // stars templates repeat one name in all five slots and still get five separate
                // rows.
                var image1 = new TemplateImage() { Category = category, Image = images[0] };
                var image2 = new TemplateImage() { Category = category, Image = images[1] };
                var image3 = new TemplateImage() { Category = category, Image = images[2] };
                var image4 = new TemplateImage() { Category = category, Image = images[3] };
                // images[4] is the last entry read. A list with fewer than five entries throws
                // ArgumentOutOfRangeException at its first missing index, before anything has been
                // written to the database.
                var image5 = new TemplateImage() { Category = category, Image = images[4] };
                // The order of this list is the slot order, so images[0] becomes the first element
                // of TemplateImages.
                template.TemplateImages = new List<TemplateImage> { image1, image2, image3, image4, image5 };
            }

            // ImagesHash is a fresh random GUID string, not derived from the image names. Two
            // templates built from the same five images therefore still get different values.
            template.ImagesHash = Guid.NewGuid().ToString();

            // The image rows are inserted first and the template row second. That way both sides
            // already exist in the database when UpdateWithChildren records the relationship
            // between them.
            DatabaseHelper.Db().InsertAll(template.TemplateImages);
            // Inserting the template stores its category and ImagesHash as a new row.
            DatabaseHelper.Db().Insert(template);
            // UpdateWithChildren, from SQLiteNetExtensions, writes the relationship described by
            // TemplateImages for the rows just inserted. Later GetAllWithChildren calls rely on it
            // to load the images back with the template.
            DatabaseHelper.Db().UpdateWithChildren(template);
        }

        /// <summary>
        /// Loads every template with its related images filled in through SQLiteNetExtensions,
        /// unfiltered and in the order the database returns them.
        /// </summary>
        public static List<Template> GetAllTemplates()
        {
            // No filter is passed, so every template and all its image rows are read in one call.
            // After a fresh CreateDB that is 84 templates and 420 image rows.
            return DatabaseHelper.Db().GetAllWithChildren<Template>();
        }

        /// <summary>
        /// Returns the template with the given Id together with its images. If no row has that Id,
        /// it falls back to the category 0 (Emojis) template with the lowest Id. It returns null
        /// only when there is neither a match nor any category 0 template.
        /// </summary>
        public static Template GetTemplate(int id)
        {
            // The Id filter is passed to GetAllWithChildren, so only matching rows are loaded.
            // FirstOrDefault turns an empty result into null.
            var template = DatabaseHelper.Db().GetAllWithChildren<Template>(record => record.Id == id).FirstOrDefault();
            // Any Id with no row, such as 0 or a negative number, reaches this branch instead of
            // being returned to the caller as null.
            if (template == null)
            {
                // The fallback loads every template with its images and filters in memory. It
                // keeps only category 0 rows, orders them by ascending Id and takes the first.
                // With category 0 Ids 5, 2 and 9, for example, the template with Id 2 is returned.
                template = DatabaseHelper.Db().GetAllWithChildren<Template>().Where(record => record.Category == 0)
                    .OrderBy(record => record.Id).FirstOrDefault();
            }

            return template;
        }

        /// <summary>
        /// Creates both tables and, when the Template table is empty, seeds the built-in templates,
        /// all inside one transaction. A later call finds rows in the count check and skips every
        /// insert, so calling it repeatedly does not duplicate templates.
        /// </summary>
        public static void CreateDB()
        {
            // RunInTransaction commits when the action returns. If the action throws, it rolls
            // back the work done on its connection and rethrows.
            DatabaseHelper.Db().RunInTransaction(() =>
            {
                // sqlite-net's CreateTable does not recreate a table that already exists, so
                // existing rows survive each call. Template is created first.
                DatabaseHelper.Db().CreateTable<Template>();
                // TemplateImage must exist before the first AddTemplate call, because that
                // method's first write is InsertAll on the image rows.
                DatabaseHelper.Db().CreateTable<TemplateImage>();
                // Whether to seed is decided by the Template table alone. Any existing template
                // row skips the whole block, including the preference write at its end.
                if (DatabaseHelper.Db().Table<Template>().Count() == 0)
                {
                    // First of 30 category 0 templates and the first row written by this block. It
                    // mixes ic_emojis_0, 21, 20, 4 and 23 rather than a consecutive run. These
                    // names appear again in later templates, which is allowed because each
                    // template gets its own image rows.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_23) });

                    // Each name passes through GetResourceEntryName, so the stored value is a
                    // string such as "ic_emojis_1" rather than the numeric id. Ids in the
                    // generated Resource class can differ between builds, while entry names stay
                    // the same.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_5) });

                    // From the second emoji template onward, the n-th template takes names
                    // 5(n−2)+1 to 5(n−2)+5. For this third template (n = 3) that gives ic_emojis_6
                    // to 10.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_9), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_10) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_14), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_15) });

                    // Its fifth slot, ic_emojis_20, also fills the third slot of the first
                    // template. The two templates keep separate image rows for it.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_19), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_20) });

                    // Shares ic_emojis_21 and 23 with the first template. Because AddTemplate
                    // creates new TemplateImage rows on every call, no row is shared between
                    // templates.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_24), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_25) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_29), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_30) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_31), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_32), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_33), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_34), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_35) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_36), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_37), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_38), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_39), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_40) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_41), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_42), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_43), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_44), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_45) });

                    // Eleventh emoji template. With n = 11 the formula gives 5 × 9 + 1 = 46, so it
                    // holds ic_emojis_46 to 50.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_46), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_47), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_48), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_49), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_50) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_51), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_52), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_53), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_54), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_55) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_56), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_57), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_58), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_59), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_60) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_61), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_62), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_63), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_64), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_65) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_66), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_67), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_68), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_69), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_70) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_71), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_72), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_73), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_74), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_75) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_76), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_77), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_78), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_79), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_80) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_81), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_82), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_83), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_84), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_85) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_86), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_87), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_88), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_89), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_90) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_91), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_92), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_93), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_94), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_95) });

                    // Twenty-first emoji template. The formula gives 5 × 19 + 1 = 96, so it holds
                    // ic_emojis_96 to 100. The names are plain strings, so the change to three
                    // digits needs no special handling.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_96), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_97), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_98), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_99), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_100) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_101), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_102), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_103), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_104), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_105) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_106), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_107), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_108), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_109), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_110) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_111), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_112), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_113), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_114), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_115) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_116), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_117), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_118), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_119), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_120) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_121), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_122), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_123), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_124), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_125) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_126), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_127), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_128), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_129), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_130) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_131), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_132), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_133), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_134), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_135) });

                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_136), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_137), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_138), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_139), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_140) });

                    // Thirtieth and last category 0 template, ending at ic_emojis_145. By this
                    // point category 0 holds 150 image rows.
                    AddTemplate(0, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_141), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_142), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_143), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_144), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emojis_145) });



                    // Category 2 (Hearts) begins here with six templates, although Stars has the
                    // smaller category number. Each call passes one entry name five times, here
                    // ic_hearts_1, so all five slots of a template show the same drawable.
                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_1) });

                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_2) });

                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_3) });

                    // Fourth hearts template. Like every hearts and stars call, it stores five
                    // identical names as five TemplateImage rows.
                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_4) });

                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_5) });

                    // Sixth and last hearts template. The hearts names used run from 1 to 6, while
                    // the stars and emoji names start at 0.
                    AddTemplate(2, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_hearts_6) });



                    // Category 1 (Stars) runs from ic_stars_0 to ic_stars_30, 31 templates, each
                    // repeating one drawable in all five slots as in the hearts block.
                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_0) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_1) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_2) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_3) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_4) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_5) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_6) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_7) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_8) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_9), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_9), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_9), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_9), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_9) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_10), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_10), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_10), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_10), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_10) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_11) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_12) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_13) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_14), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_14), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_14), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_14), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_14) });

                    // Sixteenth stars template, ic_stars_15. In this block the stars index equals
                    // the template's position minus one.
                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_15), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_15), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_15), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_15), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_15) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_16) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_17) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_18) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_19), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_19), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_19), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_19), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_19) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_20) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_21) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_22) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_23) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_24), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_24), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_24), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_24), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_24) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_25), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_25), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_25), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_25), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_25) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_26) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_27) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_28) });

                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_29), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_29), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_29), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_29), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_29) });

                    // Last ic_stars template, the 31st of the block.
                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_30), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_30), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_30), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_30), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_stars_30) });

                    // Also filed under category 1. This template repeats ic_circle_0 in all five
                    // slots and brings the category to 32 templates.
                    AddTemplate(1, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_circle_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_circle_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_circle_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_circle_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_circle_0) });




                    // Category 3 (Characters) begins. Unlike hearts and stars, each template has
                    // five different consecutive ic_characters drawables, here 0 to 4.
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_2), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_4) });

                    // Second characters template, 5 to 9. Each following call in this block also
                    // takes a run of five consecutive numbers.
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_5), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_6), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_7), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_8), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_9) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_10), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_11), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_12), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_13), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_14) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_15), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_16), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_17), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_18), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_19) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_20), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_21), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_22), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_23), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_24) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_25), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_26), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_27), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_28), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_29) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_35), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_36), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_37), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_38), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_39) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_40), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_41), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_42), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_43), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_44) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_45), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_46), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_47), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_48), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_49) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_50), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_51), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_52), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_53), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_54) });
                    // Tenth characters template, ic_characters_55 to 59.
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_55), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_56), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_57), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_58), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_59) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_65), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_66), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_67), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_68), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_69) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_75), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_76), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_77), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_78), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_79) });
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_80), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_81), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_82), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_83), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_84) });
                    // Fifteenth and last characters template, ic_characters_85 to 89. Category 3
                    // ends with 75 image rows.
                    AddTemplate(3, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_85), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_86), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_87), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_88), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_characters_89) });


                    // The only category 4 (Emotions) template. Its slots are filled in the order
                    // ic_emotions_0, 3, 1, 4, 2, so slot order differs from the numeric order of
                    // the names, and anything reading the slots by position gets them in this
                    // order.
                    AddTemplate(4, new List<string>() { Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emotions_0), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emotions_3), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emotions_1), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emotions_4), Android.App.Application.Context.Resources.GetResourceEntryName(Resource.Drawable.ic_emotions_2) });


                    // Stores 0 under the key "DatabaseCreatedVersionOf" in Xamarin.Essentials
                    // Preferences. It runs only on the seeding path and only after all 84
                    // AddTemplate calls have returned without throwing. Preferences are a separate
                    // store from SQLite, so the surrounding transaction's commit or rollback does
                    // not cover this write.
                    Preferences.Set("DatabaseCreatedVersionOf", 0);
                }
            });
        }
    }
}
