using System;

namespace bravaNia.Utils
{
    internal class ConvertNumericValue
    {

        #region Array Tanýmlamalarý

        private static string[] Sayilar = new string[] { "", "Bir", "İki", "Üç", "Dört", "Beş", "Altı", "Yedi", "Sekiz", "Dokuz", "On" };
        private static string[] Onlular = new string[] { "Yüz", "On", "Yirmi", "Otuz", "Kırk", "Elli", "Altmış", "Yetmiş", "Seksen", "Doksan" };
        private static string[] Basamaklar = new string[] { "", "", "Bin", "Milyon", "Milyar", "Trilyon", "Katrilyon", "Kentilyon", "Sekstilyon", "Septilyon", "Oktilyon", "Nonilyon", "Desilyon", "Andesilyon", "Dudesilyon", "Tredesilyon", "Katrdesilyon" };

        #endregion

        #region Metodlar
        /// <summary>
        /// rakam deðiþkenindeki sayýyý TL için yarýyý TL yarýsý kuruþ olacak biçimde yazýya çeviriyor.
        /// Örn : "Ýki Yüz Otuz TL, On Beþ Kr."
        /// </summary>
        /// <param name="Rakam">Çevirilecek deðiþken</param>
        /// <returns></returns>
        public static string Yaz(string Rakam)
        {

            //Sayý '.' kullanýyorsa ','ye çevriliyor
            Rakam = Rakam.Replace(".", ",");

            //Sayý ',' rakamýu kullanmýyorsa ',00 sona ekleniyor
            if (Rakam.ToString().IndexOf(",") == -1)
            {
                // With no decimal part the kuruş part becomes "00".
                Rakam = Rakam + ",00";
            }

            /***********************************************
            * Deðiþkendeki verilerden sayýyý temsil edenlerin
            * seçildiði kýsým
            ***********************************************/
            //ondalýklý "," sonraki sayýyý temsil eder
            string ondalik = Rakam.Substring(Rakam.IndexOf(",") + 1, Rakam.Length - (Rakam.IndexOf(",") + 1));
            ////Tam kýsým
            string tamKýsým = Rakam.ToString().Substring(0, Rakam.ToString().IndexOf(","));

            // A single decimal digit is read as tenths, so "5" becomes "50" and reads as "Elli"
            // kuruş.
            if (ondalik.Length == 1)
            { ondalik += "0"; }

            int rakamUzunlugu = tamKýsým.Length;
            
            //string olarak girilen veri ileri bir iþlem için integer verilere çevriliyor
            int dokuzuncBasamakKontrol = Rakamda_3_Basamak_Say(Convert.ToInt32(tamKýsým));

            //Okunma deðiþkeni boþ olarak ayarlanýyor.
            string okunacak = "";

            //Ýþlenide olan deðiþken tam kýsým deðiþkeni olarak atanýyor.
            string islenenKisim = tamKýsým;

            //3 basamaklý okuma döngüsü deðerlerinden biri sýfýr oluncaya
            //kadar iþlemleri devam ettir.
            while (dokuzuncBasamakKontrol > 0)
            {
                //Ýþlenecek deðiþkenin karakter sayýsý buluyor.
                rakamUzunlugu = islenenKisim.Length;

                //Ýþlenecek karakter farký buluyor.
                int karakterFarki = rakamUzunlugu - (dokuzuncBasamakKontrol - 1) * 3;

                string grup = islenenKisim.Substring(0, karakterFarki);

                //Binler basamağı tek başına 1 ise ("1" ya da "001") "Bir" yazılmıyor.
                //Tümü sıfır olan grup basamak adını da almıyor: 1000500 "BirMilyonBeşYüz".
                if (Convert.ToInt32(grup) != 0)
                {
                    if (!(dokuzuncBasamakKontrol == 2 & Convert.ToInt32(grup) == 1))
                    {
                        okunacak = okunacak + BasamakOku(grup);
                    }

                    //3 basamak okunduktan sonra anlamý seçilerek oxunacak deðiþkene aktariyor.
                    okunacak = okunacak + Basamaklar[dokuzuncBasamakKontrol];
                }
                // Drop the group just read so the next one is at the front.
                islenenKisim = islenenKisim.Substring(karakterFarki, islenenKisim.Length - karakterFarki);

                dokuzuncBasamakKontrol--;
            }

            //Ondalýklý kýsým ayrý fonksiyondan okutma iþlemine tabi ediliyor
            string ondalikkisim = BasamakOku(ondalik);

            //Ondalýklý kýsým sýfýrsa seçilecek olan sayýyý sýfýr olarak belirliyor
            if (ondalikkisim == "")
            {
                // Zero kuruş reads as "sıfır". This also keeps the Substring(0, 1) below from
                // running on an empty string.
                ondalikkisim = "sıfır";
            }

            //Deðiþken boþluk deðil ise ilk harfi büyütüyor yada boþ ise 'sýfýr' olarak atýyor
            if (okunacak.Length != 0)
            {
                // Only the first letter of each part is made upper case; the rest keeps the case
                // from the arrays.
                return (okunacak.Substring(0, 1).ToUpper() + okunacak.Substring(1, okunacak.Length - 1)) + " TL, " + ondalikkisim.Substring(0, 1).ToUpper() + ondalikkisim.Substring(1, ondalikkisim.Length - 1) + " Kr."; 
            }
            else
            {
                // An empty lira reading means the whole part was zero.
                return "sıfır TL, " + ondalikkisim.Substring(0, 1).ToUpper() + ondalikkisim.Substring(1, ondalikkisim.Length - 1) + " Kr.";
            }
        }

        /// <summary>
        /// Parametredeki deðeri en büyük birimlerden küçük birimlere doðru yazýyla temsil ediyor 
        /// </summary>
        /// <param name="sayi">parametredeki deðer kuruþ ve 3 basamaklý yapýlý geliyor.</param>
        /// <returns></returns>
        public static string BasamakOku(string sayi)
        {
            //Okuma iþlemi sonrasý saklanacak deðiþken boþ olarak atanýyor
            string okunacak = "";

            //parametredeki deðiþkenden basamak sayýsý 1 eksik sayýda döngü baþlatýlýyor
            for (int index = sayi.Length - 1; index > -1; index--)
            {
                // The loop runs from the highest index down, so hundreds come before tens and
                // ones. Each case shifts by (3 - length) so that 1- and 2-digit groups line up.
                // Example: for "45", index 1 gives position 0 ('4'), read as the tens digit.
                switch(index)
                {
                    //Seçilen deðiþkenin son üç karakteri birler, onlar ve yüzler
                    //basamaðýna ayrýlýyor
                    case(0):
                        {
                            //Sayýdaki her bir deðer stringe çevriliyor
                            string sayi1 = sayi.Substring(2 - (3 - sayi.Length), 1);
                            if(sayi1 != "0")
                            {
                                okunacak = okunacak + Sayilar[Convert.ToInt32(sayi1)];
                            }
                        break;
                        }
                    case(1):
                        {
                            //Sayýdaki her bir deðer stringe çevriliyor
                            string sayi2 = sayi.Substring(1 - (3 - sayi.Length), 1);
                            if(sayi2 != "0")
                            {
                                // Onlular[0] is never used, because a zero digit is skipped.
                                okunacak = okunacak + Onlular[Convert.ToInt32(sayi2)];
                            }
                            break;
                        }
                    case(2):
                            //Sayýdaki her bir deðer stringe çevriliyor
                            string sayi3 = sayi.Substring(0 - (3 - sayi.Length), 1);
                            if (sayi3 != "0")
                            {
                                // A hundreds digit of 1 reads as "Yüz", not "BirYüz".
                                if (sayi3 == "1")
                                {
                                    okunacak = okunacak + "Yüz";
                                }
                                else
                                {
                                    okunacak = okunacak + Sayilar[Convert.ToInt32(sayi3)] + "Yüz";
                                }
                            }
                            break;
                }
            }
            // A group that is all zeros returns "".
            return okunacak;
        }

        /// <summary>
        /// Parametreye verilen sayýnýn rakam uzunluþunu 3 rakamlý olarak uzunlugunu döndürür.
        /// 5127 parametreye verilmiþ ise 2 deðeri döndürülür.
        /// </summary>
        /// <param name="rakam">integer formattaki sayý</param>
        /// <returns></returns>
        public static int Rakamda_3_Basamak_Say(int rakam)
        {
            // The result is the length divided by 3, rounded up. Example: 5127 gives 4, so 2
            // groups; 0 gives 1 group.
            int rakamUzunlugu = rakam.ToString().Length;
            int rakamBasamak = 0;

            while (rakamUzunlugu > 0)
            {
                rakamUzunlugu = rakamUzunlugu - 3;
                rakamBasamak++;
            }

            return rakamBasamak;
        }
        #endregion
    }
}
