using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Intermec.DataCollection {
    /// <summary>
    /// Controls the image conditioning settings.
    /// </summary>
    public class ImageConditioning {
        /// <summary>
        /// Used to specify that the Tiff image is to have contrast enhanced
        /// </summary>
        public enum ContrastEnhancementValue {
            /// <summary>
            /// no contrast enhancement
            /// </summary>
            None = 0,

            /// <summary>
            /// photograph contrast enhancement
            /// </summary>
            Photo = 1,

            /// <summary>
            /// black text on white background contrast enhancement
            /// </summary>
            Black_text_on_white_background = 2,

            /// <summary>
            /// white text on black background contrast enhancement
            /// </summary>
            White_text_on_black_background = 3
        } // End enum ContrastEnhancementValue

        /// <summary>
        /// Used to specify that the Tiff image is to have text enhanced
        /// </summary>
        public enum TextEnhancementValue {
            /// <summary>
            /// no text enhancement
            /// </summary>
            None = 0,

            /// <summary>
            /// low text enhancement
            /// </summary>
            Low = 1,

            /// <summary>
            /// medium text enhancement
            /// </summary>
            Medium = 2,

            /// <summary>
            /// high text enhancement
            /// </summary>
            High = 3
        } // End enum TextEnhancementValue

        /// <summary>
        /// Used to specify that the Tiff image is to be rotated
        /// </summary>
        public enum ImageRotationValue {
            /// <summary>
            /// no image rotation
            /// </summary>
            None = 0,

            /// <summary>
            /// rotate image 90 degrees
            /// </summary>
            Degrees_90 = 1,

            /// <summary>
            /// rotate image 180 degrees
            /// </summary>
            Degrees_180 = 2,

            /// <summary>
            /// rotate image 270 degrees
            /// </summary>
            Degrees_270 = 3
        } // End enum ImageRotationValue

        /// <summary>
        /// Used to specify that the Tiff image is to be subsampled.
        /// Subsampling reduces output image size by capturing a reduced
        /// number of pixels. For example, if the number of sampled pixels
        /// is one-third of the original image, the image width and height
        /// are also reduced by one-third
        /// </summary>
        public enum SubsamplingValue {
            /// <summary>
            /// no subsampling
            /// </summary>
            None = 0,

            /// <summary>
            /// one of two pixels are sampled
            /// </summary>
            OneOfTwo = 1,

            /// <summary>
            /// one of three pixels are sampled
            /// </summary>
            OneOfThree = 2,

            /// <summary>
            /// one of four pixels are sampled
            /// </summary>
            OneOfFour = 3,

            /// <summary>
            /// one of five pixels are sampled
            /// </summary>
            OneOfFive = 4,

            /// <summary>
            /// one of six pixels are sampled
            /// </summary>
            OneOfSix = 5,

            /// <summary>
            /// one of seven pixels are sampled
            /// </summary>
            OneOfSeven = 6,

            /// <summary>
            /// one of eigth pixels are sampled
            /// </summary>
            OneOfEight = 7
        } // End enum SubsamplingValue

        /// <summary>
        /// Used to specify that the image lighting correction is to be
        /// enabled or disabled
        /// </summary>
        public enum ImageLightingCorrectionValue {
            /// <summary>
            /// disable lighting correction
            /// </summary>
            None = 0,

            /// <summary>
            /// enable lighting correction
            /// </summary>
            Enabled = 1
        } // End enum ImageLightingCorrectionValue

        /// <summary>
        /// Used to specify the color mode for an image capture
        /// </summary>
        public enum ColorModeValue {
            /// <summary>
            /// color mode
            /// </summary>
            None = 0,

            /// <summary>
            /// monochrome normal color mode
            /// </summary>
            Monochrome_Normal = 1,

            /// <summary>
            /// monochrome enhanced TIFF quality color mode
            /// </summary>
            Monochrome_Enhanced_TIFF_Quality = 2
        } // End enum ColorModeValue

        /// <summary>
        /// Used to specify the color mode brightness threshold for an image
        /// capture
        /// </summary>
        public enum ColorModeBrightnessThresholdValue {
            /// <summary>
            /// very dark brightness threshold
            /// </summary>
            VeryDark = 0,

            /// <summary>
            /// dark brightness threshold
            /// </summary>
            Dark = 1,

            /// <summary>
            /// normal brightness threshold
            /// </summary>
            Normal = 2,

            /// <summary>
            /// bright brightness threshold
            /// </summary>
            Bright = 3,

            /// <summary>
            /// very bright brightness threshold
            /// </summary>
            VeryBright = 4
        } // End enum ColorModeBrightnessThresholdValue

        /// <summary>
        /// Used to specify the image format
        /// </summary>
        public enum OutputCompressionValue {
            /// <summary>
            /// windows bitmap image format
            /// </summary>
            Bitmap = 0,

            /// <summary>
            /// jpeg image format
            /// </summary>
            Jpeg = 1,

            /// <summary>
            /// TIFF image format
            /// </summary>
            TIFF = 2
        } // End enum OutputCompressionValue

        private const uint ID_CONTRAST_ENHENCEMENT = 0x01;
        private const uint ID_TEX_ENHENCEMENT = 0x02;
        private const uint ID_IMAGE_ROTATION = 0x03;
        private const uint ID_SUBSAMPLING = 0x04;
        private const uint ID_NOISE_REDUCTION = 0x05;
        private const uint ID_IMAGE_LIGHTING_CORRECTION = 0x07;
        private const uint ID_BRIGHTNESS = 0x40;
        private const uint ID_COLOR_MODE = 0x41;
        private const uint ID_OUTPUT_COMPRESSION = 0x42;
        private const double IMAGER_CONSITIONING_NORMAL_SETTING_START = 1.0;
        private const int RESERVED_LEADING_INDEX = 3;

        /// <summary>
        /// Internal contrast enhancement value storage
        /// </summary>
        private ContrastEnhancementValue ConstrastEnhancementData;

        /// <summary>
        /// Internal text enhancement value storage
        /// </summary>
        private TextEnhancementValue TextEnhancementData;

        /// <summary>
        /// Internal image rotation value storage
        /// </summary>
        private ImageRotationValue ImageRotationData;

        /// <summary>
        /// Internal subsampling value storage
        /// </summary>
        private SubsamplingValue SubsamplingData;

        /// <summary>
        /// Internal noise reduction value storage
        /// </summary>
        private int NoiseReductionData;

        /// <summary>
        /// Internal image lighting correction value storage
        /// </summary>
        private ImageLightingCorrectionValue ImageLightingCorrectionData;

        /// <summary>
        /// Internal brightness value storage
        /// </summary>
        private int BrightnessData;

        /// <summary>
        /// Internal contrast value storage
        /// </summary>
        private int ConstrastData;

        /// <summary>
        /// Internal color mode value storage
        /// </summary>
        private ColorModeValue ColorModeData;

        /// <summary>
        /// Internal color mode brightness threshold value storage
        /// </summary>
        private ColorModeBrightnessThresholdValue ColorModeBrightnessThresholdData;

        /// <summary>
        /// Internal output compression value storage
        /// </summary>
        private OutputCompressionValue OutputCompressionData;

        /// <summary>
        /// Internal output compression quality value storage
        /// </summary>
        private int OutputCompressionQualityData;

        /// <summary>
        /// Byte Array for ImageConditioning System Command that is used to set/get Image
        /// conditioning parameters.
        /// </summary>
        private byte[] ImageSettingCommand;

        /// <summary>
        /// Size of the ImageConditioning System Command
        /// </summary>
        private int SettingCommandSize;

        /// <summary>
        /// GID of the Image Conditioning Command
        /// </summary>
        private byte GIDData;

        /// <summary>
        /// FID of the Image Conditioning Command
        /// </summary>
        private byte FIDData;

        /// <summary>
        /// Current Image Conditioning Command Version
        /// </summary>
        private double CurrentImageConditioningVersionData;

        /// <summary>
        /// Major number for Image Conditioning Command Version
        /// </summary>
        private int Version_MajorNumbe;

        /// <summary>
        /// Minor number for Image Conditioning Command Version
        /// </summary>
        private int Version_MinorNumber;

        /// <summary>
        /// Internal storage of an error value
        /// </summary>
        private int LastResultData;

        /// <summary>
        /// Construct a new ImageConditioning object
        /// </summary>
        /// <param name="InputSettingCommand">Input command array contains
        /// all supported parameters, we need this to work with the old image
        /// conditioning system commands.</param>
        /// <param name="InputCommandSize">Size of the command</param>
        /// <param name="InputGID">GID of the ImageConditioning command</param>
        /// <param name="InputFID">FID of the ImageConditioning command</param>
        public ImageConditioning(byte[] InputSettingCommand, int InputCommandSize, byte InputGID, byte InputFID) {
            // Input parameters are used here to replace the hard-coded default
            // image conditinoing commands.  Those commands are no more update
            // to support the new image conditioning system command.
            // Copy the default image conditioning command to this object.
            ImageSettingCommand = new byte[InputCommandSize];
            // The supplied command is copied into a new buffer of InputCommandSize bytes, so later
            // updates never change the caller's array. CopyTo throws if the input is longer than
            // that size.
            InputSettingCommand.CopyTo(ImageSettingCommand, 0);
            // The whole buffer of this size is sent on every set, so it must hold every element
            // the device expects.
            SettingCommandSize = InputCommandSize;

            //*** Set the gid & fid ***/
            GIDData = InputGID;
            // GID and FID form the two-byte request that GetImageConditioningValue sends to read
            // the settings back.
            FIDData = InputFID;


            // get the current image conditioning version
            // this value will be used set image conditioning
            if (ImageConditioningVersion(ref Version_MajorNumbe, ref Version_MinorNumber) == true) {
                // The version is major plus the minor byte read as the decimal digits; major 1 and
                // minor 2 give 1.2, and major 1 and minor 35 give 1.35. If the query fails the field
                // keeps its default of 0.0, which the version property reports as older than 1.0.
                double Minor = Version_MinorNumber;
                while (Minor >= 1.0)
                    Minor /= 10.0;
                CurrentImageConditioningVersionData = Version_MajorNumbe + Minor;
            }
        }
        // Destroy the ImageConditioning Object and release used resources
        ~ImageConditioning() {
            // Setting the field to null only drops this object's reference to the buffer.
            if (ImageSettingCommand != null) {
                ImageSettingCommand = null;
            }
        }

        #region Imager Conditioning Properites - Getter/Setter

        /// <summary>
        /// Gets or sets the contrast enhancement value
        /// </summary>
        /// <remarks>
        /// Used to set whether the resulting image will be contrast enhanced
        /// </remarks>
        public ContrastEnhancementValue ContrastEnhancement {
            get {
                // Every read queries the device again, so values changed by other applications
                // show up; nothing is served only from the cache.
                GetImageConditioningValue();
                return ConstrastEnhancementData;
            } // end get()
            set {
                // The set order matters: the current values are read first, then the one field is
                // changed, the command bytes are rebuilt, and the whole command is sent. Skipping
                // the read would send stale values for every other setting, because the device
                // takes the full command.
                bool Result = true;

                // Checking the value
                if (TestValues((int)value, (int)ContrastEnhancementValue.None, (int)ContrastEnhancementValue.White_text_on_black_background, "ContrastEnhancement") == true) {
                    // Before we set the element Values in ImageConditioning Command, we need to first get
                    // the current Values which may be set by other applications.
                    GetImageConditioningValue();

                    // Update the  the value
                    ConstrastEnhancementData = value;

                    // Update the imager conditioning command array
                    UpdateImageConditioningCommand();

                    // Send the command to imager condioning
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        // Assigning a negative code to ImageConditioningResult throws an
                        // ImageConditioningException.
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_CONSTRAST_SET_FAILURE;
                    } // End if()
                } // End if()
            } // End set()
        } // End property ContrastEnhancement

        /// <summary>
        /// Gets or sets the text enhancement value
        /// </summary>
        /// <remarks>
        /// Used to set whether the resulting image will have enhanced text
        /// </remarks>
        public TextEnhancementValue TextEnhancement {
            get {
                GetImageConditioningValue();
                return TextEnhancementData;
            } // end get()
            set {
                bool Result = true;
                // Test the input value
                if (TestValues((int)value, (int)TextEnhancementValue.None, (int)TextEnhancementValue.High, "TextEnhancement") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    TextEnhancementData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the image conditioning
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_TEXT_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property TextEnhancement

        /// <summary>
        /// Gets or sets the image rotation value
        /// </summary>
        /// <remarks>
        /// Used to set whether the image will be rotated during capture
        /// </remarks>
        public ImageRotationValue ImageRotation {
            get {
                GetImageConditioningValue();
                return ImageRotationData;
            } // end get()
            set {
                bool Result = true;

                // Check the value
                if (TestValues((int)value, (int)ImageRotationValue.None, (int)ImageRotationValue.Degrees_270, "ImageRotation") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    ImageRotationData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_IMAGE_ROTATION_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property ImageRotation

        /// <summary>
        /// Gets or sets the subsampling value
        /// </summary>
        /// <remarks>
        /// Used to set the subsampling value for captured output images
        /// </remarks>
        public SubsamplingValue Subsampling {
            get {
                GetImageConditioningValue();
                return SubsamplingData;
            } // end get()
            set {
                bool Result = true;

                // TestValues throws ArgumentException for an out-of-range value, so the enum range
                // check stops an undefined value such as a cast integer 9 before anything is sent.
                if (TestValues((int)value, (int)SubsamplingValue.None, (int)SubsamplingValue.OneOfEight, "Subsampling") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    SubsamplingData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_SUBSAMPLING_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property Subsampling

        /// <summary>
        /// Gets or sets the noise reduction value
        /// </summary>
        /// <remarks>
        /// Used to set how much noise reduction is made to the output images
        /// </remarks>
        public int NoiseReduction {
            get {
                GetImageConditioningValue();
                return NoiseReductionData;
            } // end get()
            set {
                bool Result = true;

                // Check for correct values
                if (TestValues(value, NOISE_REDUCTION_VALUE_DEFAULT, NOISE_REDUCTION_VALUE_MAX, "NoiseReduction") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    NoiseReductionData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_NOISE_REDUCTION_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property NoiseReduction

        /// <summary>
        /// Get or set the image lighting correction value
        /// </summary>
        /// <remarks>
        /// Used to set whether lighting correction should be made in output images
        /// </remarks>
        public ImageLightingCorrectionValue ImageLightingCorrection {
            get {
                GetImageConditioningValue();
                return ImageLightingCorrectionData;
            } // end get()
            set {
                bool Result = true;

                if (TestValues((int)value, (int)ImageLightingCorrectionValue.None, (int)ImageLightingCorrectionValue.Enabled, "ImageLightingCorrection") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    ImageLightingCorrectionData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_IMAGE_LIGHTING_CORRECTION_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property ImageLightingCorrection

        /// <summary>
        /// Get or set the brightness value
        /// </summary>
        public int Brightness {
            get {
                GetImageConditioningValue();

                // modify the value here to make it a signed integer, the value is in range of -100 - 100
                if (BrightnessData > 128) {
                    BrightnessData = BrightnessData - 256;
                } // End if()

                return BrightnessData;
            } // end get()
            set {
                bool Result = true;
                // Check input value
                if (TestValues(value, BRIGHTNESS_VALUE_MIN, BRIGHTNESS_VALUE_MAX, "Brightness") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    BrightnessData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_BRIGHTNESS_SET_FAILURE;
                    } // Ned if()
                } // end if()
            } // end set()
        } // end property Brightness

        /// <summary>
        /// Get or set the color mode value
        /// </summary>
        public ColorModeValue ColorMode {
            get {
                GetImageConditioningValue();
                return ColorModeData;
            } // end get()
            set {
                bool Result = true;

                // Checking the input value
                if (TestValues((int)value, (int)ColorModeValue.None, (int)ColorModeValue.Monochrome_Enhanced_TIFF_Quality, "ColorMode") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    ColorModeData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_COLOR_MODE_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property ColorMode

        /// <summary>
        /// Get or set the color mode brightness threshold value
        /// </summary>
        public ColorModeBrightnessThresholdValue ColorModeBrightnessThreshold {
            get {
                GetImageConditioningValue();
                return ColorModeBrightnessThresholdData;
            } // end get()
            set {
                bool Result = true;

                // Check input value
                if (TestValues((int)value, (int)ColorModeBrightnessThresholdValue.VeryDark, (int)ColorModeBrightnessThresholdValue.VeryBright, "ColorModeBrightnessThreshold") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    ColorModeBrightnessThresholdData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_COLOR_MODE_BRIGHTNESS_THRESHOLD_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property ColorModeBrightnessThreshold

        /// <summary>
        /// Get or set the output compression value
        /// </summary>
        public OutputCompressionValue OutputCompression {
            get {
                GetImageConditioningValue();
                return OutputCompressionData;
            } // end get()
            set {
                bool Result = true;

                if (TestValues((int)value, (int)OutputCompressionValue.Bitmap, (int)OutputCompressionValue.TIFF, "OutputCompression") == true) {
                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    OutputCompressionData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_SET_FAILURE;
                    } // End if
                } // End if()
            } // end set()
        } // end property OutputCompression

        /// <summary>
        /// Get or set the output compression quality value
        /// </summary>
        public int OutputCompressionQuality {
            get {
                GetImageConditioningValue();
                return OutputCompressionQualityData;
            } // end get()
            set {
                bool Result = true;

                // Quality accepts 0 to 100 whatever the compression format is.
                if (TestValues(value, OUTPUT_COMPRESSION_QUALITY_DEFAULT, OUTPUT_COMPRESSION_QUALITY_MAX, "OutputCompressionQuality") == true) {

                    // Get the whole command at this time
                    GetImageConditioningValue();

                    // Set the new value into internal storage
                    OutputCompressionQualityData = value;

                    // Update the whole command
                    UpdateImageConditioningCommand();

                    // Set the new value into scanner
                    Result = SetImageConditioningValue();
                    if (Result == false) {
                        ImageConditioningResult = ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_QUALITY_SET_FAILURE;
                    } // End if()
                } // End if()
            } // end set()
        } // end property OutputCompressionQuality

        /// <summary>
        /// Get the current image conditioning version number.  Prior to Version 1.0 there was not a method
        /// to query the version.  If 0.0 is returned then the vesion of Image Conditioning is
        /// less than 1.0.
        /// </summary>
        public double CurrentImageConditioningVersion {
            get {
                return CurrentImageConditioningVersionData;
            }
        }

        #endregion

        /// <summary>
        /// get the length of the parameter based on the 2 highest bytes.
        /// </summary>
        /// <returns></returns>
        private int GetParameterByteNumber(byte ByteID) {
            // The two highest bits of an element ID give its layout: 00 gives 1, 01 gives 2, 10
            // gives 3 and 11 gives 4. For example 0x05 gives 1, 0x41 gives 2, and an ID of 0x80 or
            // above gives 3 or 4.
            int intID = ByteID;
            int BitNum1 = 0;
            int BitNum2 = 0;
            // get the value of two highest bits.
            if (((intID & 0x80) != 0))
                BitNum2 = 1;
            else
                BitNum2 = 0;
            if (((intID & 0x40) != 0))
                BitNum1 = 1;
            else
                BitNum1 = 0;

            // Each ID constant in this class has its own layout: 0x01 to 0x07 have the top bits
            // clear, so 1, and 0x40 to 0x42 have only bit 0x40 set, so 2.
            if ((BitNum2 == 0) && (BitNum1 == 0))
                return 1;
            else if ((BitNum2 == 0) && (BitNum1 == 1))
                return 2;
            else if ((BitNum2 == 1) && (BitNum1 == 0))
                return 3;
            else
                return 4;
        } // End GetParameterByteNumber()

        /// <summary>
        /// Get the image conditioning command from the system.  This method takes the GID and FID
        /// set during the construction of the object to query the system.  If the desired system information has
        /// changed (was the GID and/or FID wrong), the ImageConditionAvailable() method can be used to see
        /// if the system has image conditioning.
        /// </summary>
        private void GetImageConditioningValue() {
            // The request is two bytes, GID then FID. The reply buffer holds 1024 bytes, and
            // retSize starts at -1 before GetConfigInfo fills it.
            bool Result = false;
            int RequestSize = 2;           // the GET_SC_Param command size is 2;
            // retSize is passed to GetConfigInfo and is not read back here.
            int retSize = ERROR_SIZE_VAL;
            byte[] ImageConditioningCommand = new byte[RequestSize];
            byte[] retBuffer = new byte[RET_SIZE];

            // *** get the configuration command from scanner *** //
            ImageConditioningCommand[0] = GIDData;       // Image Conditioning GID = 0x20
            ImageConditioningCommand[1] = FIDData;       // Image Conditioning id = 0x80
            Result = GetConfigInfo(ImageConditioningCommand, RequestSize, retBuffer, ref retSize);
            if (Result == true) {
                int i;
                // *** get the elements by using command ID and its offset *** //

                i = 5;   // we will get the correct command element from the element array by
                // using the command within the third byte.
                if (retBuffer[RESERVED_LEADING_INDEX] > 0) {
                    // The reply is walked as a list of elements: an ID byte followed by its
                    // values. Byte 3 holds the length, and the first element starts at index 5.
                    for (; i <= 3 + retBuffer[RESERVED_LEADING_INDEX]; ) {
                        // Each known ID copies its value bytes into the cached fields; unknown IDs
                        // change nothing but are still skipped by length below.
                        switch ((uint)retBuffer[i]) {
                            case ID_CONTRAST_ENHENCEMENT:
                                ConstrastEnhancementData = (ContrastEnhancementValue)retBuffer[i + 1];  // element length = 1 bytes

                                break;
                            case ID_TEX_ENHENCEMENT:
                                TextEnhancementData = (TextEnhancementValue)retBuffer[i + 1];           // element length = 1 bytes
                                break;

                            case ID_IMAGE_ROTATION:
                                ImageRotationData = (ImageRotationValue)retBuffer[i + 1];               // element length = 1 bytes
                                break;

                            case ID_SUBSAMPLING:
                                SubsamplingData = (SubsamplingValue)retBuffer[i + 1];                   // element length = 1 bytes;
                                break;

                            case ID_NOISE_REDUCTION:
                                NoiseReductionData = retBuffer[i + 1];                                  // element length = 1 bytes
                                break;

                            case ID_IMAGE_LIGHTING_CORRECTION:
                                ImageLightingCorrectionData = (ImageLightingCorrectionValue)retBuffer[i + 1]; // element length = 1 bytes
                                break;

                            case ID_BRIGHTNESS:
                                // The brightness element carries two value bytes. The first is
                                // brightness, stored raw here as 0 to 255 and turned into a signed
                                // value by the Brightness getter. The second is contrast.
                                BrightnessData = retBuffer[i + 1];                                      // element length = 2 bytes
                                // Contrast is only cached here so that
                                // UpdateImageConditioningCommand can write it back unchanged into
                                // the same element.
                                ConstrastData = retBuffer[i + 2];                                       // contrast value - no SET/GET value at this time.
                                break;

                            case ID_COLOR_MODE:
                                ColorModeData = (ColorModeValue)retBuffer[i + 1];                               // element length = 1 byte

                                // Color mode and its brightness threshold share one element, one
                                // value byte each.
                                ColorModeBrightnessThresholdData = (ColorModeBrightnessThresholdValue)retBuffer[i + 2]; // element length = 1 byte
                                break;

                            case ID_OUTPUT_COMPRESSION:

                                OutputCompressionData = (OutputCompressionValue)retBuffer[i + 1];         // element length = 1 byte
                                // Compression format and quality share one element, so setting
                                // either one rewrites both bytes.
                                OutputCompressionQualityData = retBuffer[i + 2];                          // element length = 1 byte
                                break;

                            default:
                                // should not be here
                                break;
                        }  // end switch()

                        // check the length of parameters for corresponding command ID.
                        if (GetParameterByteNumber(retBuffer[i]) == 1)
                            i += 2;
                        else if (GetParameterByteNumber(retBuffer[i]) == 2)
                            i += 3;
                        else if (GetParameterByteNumber(retBuffer[i]) == 3) {
                            // For a layout-3 element the byte after the ID is skipped and the next
                            // byte is a length. The walk then jumps past that many data bytes. For
                            // example, ID at 10 and length 4 at 12 puts the next ID at 17.
                            i += 2;
                            int length = retBuffer[i];
                            i = i + length + 1;
                        }
                        else if (GetParameterByteNumber(retBuffer[i]) == 4) {
                            // error, can't happen.
                            ImageConditioningResult = ERR_IMAGER_CONDITIONING_UNKNOWN_IDENTIFICATION;
                        } // End if
                    }
                    // Any successful reply returns here, after the walk or straight away when byte
                    // 3 is zero, so the GET failure code is only raised when GetConfigInfo itself
                    // fails.
                    return;
                } // End if()
            } // End if()
            else {
                ImageConditioningResult = ERR_IMAGER_CONDITIONING_GET_FAILURE;
            } // End else()
            // we don't go through the entire command at this time, we can't afford this right now.
        } // end GetImageConditioningValue()

        /// <summary>
        /// Update parameters into byte array with orders that consistent with device.
        /// </summary>
        private void UpdateImageConditioningCommand() {
            // This walks the stored command with the same element layout as
            // GetImageConditioningValue and overwrites only the value bytes of known IDs. Every
            // other byte keeps the value supplied to the constructor.
            int i = 5;
            // The stored command's byte 3 is its length, the same as in the reply.
            for (; i <= 3 + ImageSettingCommand[3]; ) {
                // we will get the correct command element from the element array by
                // using the command within the first byte of it.
                switch ((uint)ImageSettingCommand[i]) {
                    case ID_CONTRAST_ENHENCEMENT:
                        ImageSettingCommand[i + 1] = (byte)ConstrastEnhancementData;  // element length = 1 bytes
                        break;
                    case ID_TEX_ENHENCEMENT:
                        ImageSettingCommand[i + 1] = (byte)TextEnhancementData;       // element length = 1 bytes
                        break;

                    case ID_IMAGE_ROTATION:
                        ImageSettingCommand[i + 1] = (byte)ImageRotationData;       // element length = 1 bytes
                        break;

                    case ID_SUBSAMPLING:
                        ImageSettingCommand[i + 1] = (byte)SubsamplingData;         // element length = 1 bytes;
                        break;

                    case ID_NOISE_REDUCTION:
                        ImageSettingCommand[i + 1] = (byte)NoiseReductionData;      // element length = 1 bytes
                        break;

                    case ID_IMAGE_LIGHTING_CORRECTION:
                        ImageSettingCommand[i + 1] = (byte)ImageLightingCorrectionData;  // element length = 1 bytes
                        break;

                    case ID_BRIGHTNESS:
                        // Casting to byte wraps negative brightness, so -10 is written as 246. The
                        // Brightness getter turns values above 128 back into negatives.
                        ImageSettingCommand[i + 1] = (byte)BrightnessData;             // element length = 2 bytes
                        // Contrast has no property of its own; the value last read from the device
                        // is written back so the shared element keeps it.
                        ImageSettingCommand[i + 2] = (byte)ConstrastData;             // contrast value - no SET/GET value at this time.
                        break;

                    case ID_COLOR_MODE:
                        ImageSettingCommand[i + 1] = (byte)ColorModeData;                  // element length = 1 byte
                        ImageSettingCommand[i + 2] = (byte)ColorModeBrightnessThresholdData;  // element length = 1 byte
                        break;

                    case ID_OUTPUT_COMPRESSION:
                        // Both bytes of the compression element are written together, so the
                        // format and quality last read are kept alongside the one being changed.
                        ImageSettingCommand[i + 1] = (byte)OutputCompressionData;              // element length = 1 byte
                        ImageSettingCommand[i + 2] = (byte)OutputCompressionQualityData;       // element length = 1 byte
                        break;

                    default:
                        // Should not be here...

                        break;
                } // end switch()

                // check the length of parameters for corresponding command ID.
                if (GetParameterByteNumber(ImageSettingCommand[i]) == 1)
                    i += 2;
                else if (GetParameterByteNumber(ImageSettingCommand[i]) == 2)
                    i += 3;
                else if (GetParameterByteNumber(ImageSettingCommand[i]) == 3) {
                    i += 2;
                    int length = ImageSettingCommand[i];
                    i = i + length + 1;
                }
                else if (GetParameterByteNumber(ImageSettingCommand[i]) == 4) {
                    // error, can't happen.
                    ImageConditioningResult = ERR_IMAGER_CONDITIONING_UNKNOWN_IDENTIFICATION;
                } // End if()
            }
        } // end UpdateImageConditioningCommand()

        /// <summary>
        /// Send Image Conditioning Command to the scanner
        /// </summary>
        private bool SetImageConditioningValue() {
            // A false return from SetConfigInfo sets the general SET failure code, which throws.
            // In that case the method does not return.
            bool Result = true;

            // Set Command to the device
            Result = SetConfigInfo(ImageSettingCommand, SettingCommandSize);
            if (Result == false) {
                ImageConditioningResult = ERR_IMAGER_CONDITIONING_SET_FAILURE;
            } // End if()

            return Result;
        } // End SetImageConditioningValue()

        /// <summary>
        /// Test value according to the value range.
        /// </summary>
        private bool TestValues(int value, int min, int max, string PropertieName) {
            bool Result = true;
            // Limits are inclusive at both ends. An out-of-range value always throws
            // ArgumentException, so this method never returns false.
            if (value < min || value > max) {
                Result = false;
                throw new System.ArgumentException("Invalid Input Exception - Property Name: " + PropertieName + ", allowed value: " + min.ToString() + " - " + max.ToString() + ", current Value: " + value.ToString());
            } // End if()
            return Result;
        } // End TestValues

        /// <summary>
        /// Get the image conditioning version from the imager
        /// </summary>
        public bool ImageConditioningVersion(ref int num1, ref int num2) {
            // Default load the values - need to query the scanner again.
            bool Result = false;
            // The version query uses the fixed status GID and FID, not the pair given to the
            // constructor.
            int RequestSize = 2;           // the GET_IMAGECONDITIONING_STATUS command size is 2
            int retSize = ERROR_SIZE_VAL;
            byte[] ImageConditioningCommand = new byte[RequestSize];
            // The reply is read into a 64-byte buffer; the major and minor version are taken from
            // bytes 2 and 3.
            byte[] retBuffer = new byte[64];

            //*** get the configuration command from scanner ***/
            ImageConditioningCommand[0] = GET_IMAGER_CONDITIONING_STATUS_GID; // 0x20
            ImageConditioningCommand[1] = GET_IMAGER_CONDITIONING_STATUS_FID; // 0x80
            Result = GetImageConditioningStatus(ImageConditioningCommand, RequestSize, retBuffer, ref retSize);

            // Check the result, and get the version if Command Transfers were made successfully
            if (Result == true) {
                num1 = retBuffer[2];
                num2 = retBuffer[3];
            }
            else {
                // Unlike the other failures, this one is stored directly in the field without
                // going through ImageConditioningResult, so a failed version query returns false
                // and does not throw.
                LastResultData = ERR_IMAGER_CONDITIONING_VERSION_FAILURE;
            }
            return Result;
        } // End ImageConditioningVersion();

        /// <summary>
        /// A simple test to see if Image Conditioning is present in the image
        /// </summary>
        public bool ImageConditioningAvailable() {
            int num1 = 0;
            int num2 = 0;
            // The version numbers are thrown away; only whether the status query succeeded is
            // returned.
            return ImageConditioningVersion(ref num1, ref num2);
        } // End ImageConditioningAvailable()

        /// <summary>
        /// The ImageConditioningResult used to set/get the imager conditioning result.  If the value is
        /// less than 0, we will throw an exception; otherwise just return the value
        /// </summary>
        protected int ImageConditioningResult {
            get {
                return LastResultData;
            }
            set {
                LastResultData = value;
                // Zero and positive values are only stored. Any negative value always ends in an
                // ImageConditioningException carrying that code.
                if (LastResultData < 0) {
                    string message;
                    switch (LastResultData) {
                        case ERR_IMAGER_CONDITIONING_CONSTRAST_SET_FAILURE:
                            message = "Failed to set Contrast Enhancement value";
                            break;

                        case ERR_IMAGER_CONDITIONING_TEXT_SET_FAILURE:
                            message = "Failed to set the Text Enhancement value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_IMAGE_ROTATION_SET_FAILURE:
                            message = "Failed to set the Image Rotation value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_SUBSAMPLING_SET_FAILURE:
                            message = "Failed to set the Subsampling value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_NOISE_REDUCTION_SET_FAILURE:
                            message = "Failed to set the Noise Reduction value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_IMAGE_LIGHTING_CORRECTION_SET_FAILURE:
                            message = "Failed to set the Image Lighting Correction value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_BRIGHTNESS_SET_FAILURE:
                            message = "Failed to set the Brightness value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_COLOR_MODE_SET_FAILURE:
                            message = "Failed to set the Color Mode value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_COLOR_MODE_BRIGHTNESS_THRESHOLD_SET_FAILURE:
                            message = "Failed to set the Color Mode Brightness Threshold value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_SET_FAILURE:
                            message = "Failed to set the Output Compression value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_QUALITY_SET_FAILURE:
                            message = "Failed to set the Output Compression Quality value.";
                            break;

                        case ERR_IMAGER_CONDITIONING_GET_FAILURE:
                            message = "Failed to get the image conditioning values.";
                            break;

                        case ERR_IMAGER_CONDITIONING_SET_FAILURE:
                            message = "Failed to set the image conditioning values.";
                            break;

                        case ERR_IMAGER_CONDITIONING_UNKNOWN_IDENTIFICATION:
                            message = "Invalid Image Conditioning ID.";
                            break;

                        case ERR_IMAGER_CONDITIONING_VERSION_FAILURE:
                            message = "Failed to set the Image Conditioning version.";
                            break;

                        default:
                            // Codes not listed above are shown in hexadecimal in the message.
                            message = "Exception in Image Conditioning COM Interface hResult: " + LastResultData.ToString("X");
                            break;
                    } // End switch()

                    throw new ImageConditioningException(LastResultData, message);
                }// End if()
            } // end set()
        } // end property ImageConditioningResult

        #region Imager Conditioning Simple API

        #region Dll Import
        /// <summary>
        /// Get the image conditioning command from the system.
        /// </summary>
        /// <param name="rgbCommandBuff"></param>
        /// <param name="CommandSize"></param>
        /// <param name="retBuffer"></param>
        /// <param name="retBufferSize"></param>
        /// <returns></returns>
        [DllImport("ITCImager.DLL")]
        internal static extern bool GetConfigInfo(byte[] rgbCommandBuff, int CommandSize, byte[] retBuffer, ref int retBufferSize);

        /// <summary>
        /// Set the image conditioning command to the system
        /// </summary>
        /// <param name="rgbCommandBuff"></param>
        /// <param name="CommandSize"></param>
        /// <returns></returns>
        [DllImport("ITCImager.DLL")]
        internal static extern bool SetConfigInfo(byte[] rgbCommandBuff, int CommandSize);

        /// <summary>
        /// Get the image conditioning status command from the system
        /// </summary>
        /// <param name="rgbCommandBuff"></param>
        /// <param name="CommandSize"></param>
        /// <param name="retBuffer"></param>
        /// <param name="retBufferSize"></param>
        /// <returns></returns>
        [DllImport("ITCImager.DLL")]
        internal static extern bool GetImageConditioningStatus(byte[] rgbCommandBuff,
                                                               int CommandSize,
                                                               byte[] retBuffer,
                                                               ref int retBufferSize);
        #endregion

        #region Image Conditioning  IntelliSense Settings
       
        #region Constants

        /// <summary>
        /// Noise Reduction Default Value
        /// </summary>
        private const int NOISE_REDUCTION_VALUE_DEFAULT = 0;

        /// <summary>
        /// Noise Reduction Maximum Value
        /// </summary>
        private const int NOISE_REDUCTION_VALUE_MAX = 9;

        /// <summary>
        /// Brightness Minimum Value
        /// </summary>
        private const int BRIGHTNESS_VALUE_MIN = -100;

        /// <summary>
        /// Brightness Maximum Value
        /// </summary>
        private const int BRIGHTNESS_VALUE_MAX = 100;

        /// <summary>
        /// Output Compression Quality Default Value
        /// </summary>
        private const int OUTPUT_COMPRESSION_QUALITY_DEFAULT = 0;

        /// <summary>
        /// Output Compression Quality  Maximum Value
        /// </summary>
        private const int OUTPUT_COMPRESSION_QUALITY_MAX = 100;

        /// <summary>
        /// Get Image Conditioning Command ID.
        /// </summary>
        private const byte GET_IMAGER_CONDITIONING_STATUS_GID = 0x20;

        /// <summary>
        /// Get Image Conditioning Command ID
        /// </summary>
        private const byte GET_IMAGER_CONDITIONING_STATUS_FID = 0x80;

        /// <summary>
        /// Error Size Variable
        /// </summary>
        private const int ERROR_SIZE_VAL = -1;

        /// <summary>
        /// Return Size Variable
        /// </summary>
        private const int RET_SIZE = 1024;

        #region Error Constants

        /// <summary>
        /// Error Imager Conditioning - Unknown Identification
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_UNKNOWN_IDENTIFICATION = -40;

        /// <summary>
        /// Error Imager Conditioning - Contrast Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_CONSTRAST_SET_FAILURE = -10;

        /// <summary>
        /// Error Imager Conditioning - Text Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_TEXT_SET_FAILURE = -12;

        /// <summary>
        /// Error Imager Conditioning - Image Rotation Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_IMAGE_ROTATION_SET_FAILURE = -14;

        /// <summary>
        /// Error Imager Conditioning - Subsampling Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_SUBSAMPLING_SET_FAILURE = -16;

        /// <summary>
        /// Error Imager Conditioning - Noise Reduction Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_NOISE_REDUCTION_SET_FAILURE = -18;

        /// <summary>
        /// Error Imager Conditioning - Image Lighting Correction Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_IMAGE_LIGHTING_CORRECTION_SET_FAILURE = -20;

        /// <summary>
        /// Error Imager Conditioning - Brightness Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_BRIGHTNESS_SET_FAILURE = -22;

        /// <summary>
        /// Error Imager Conditioning - Color Mode Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_COLOR_MODE_SET_FAILURE = -24;

        /// <summary>
        /// Error Imager Conditioning - Color Mode Brightness Threhold Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_COLOR_MODE_BRIGHTNESS_THRESHOLD_SET_FAILURE = -26;

        /// <summary>
        /// Error Imager Conditioning - Output Compression Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_SET_FAILURE = -28;

        /// <summary>
        /// Error Imager Conditioning - Output Compression Quality Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_OUTPUT_COMPRESSION_QUALITY_SET_FAILURE = -30;

        /// <summary>
        /// Error Imager Conditioning - Get Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_GET_FAILURE = -32;

        /// <summary>
        /// Error Imager Conditioning - Set Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_SET_FAILURE = -34;

        /// <summary>
        /// Error Imager Conditioning - Version Failure
        /// </summary>
        private const int ERR_IMAGER_CONDITIONING_VERSION_FAILURE = -36;

        #endregion // Error Constants

        #endregion

        #endregion

        #endregion //Image Conditioning Simple API
    }  // End class ImageConditioning

    /// <summary>
    /// ImageConditioningException - Encapulates exceptios that are made when using the ImageConditioning class
    /// </summary>
    public class ImageConditioningException : Exception {
        public ImageConditioningException(int inputResult, string Message)
            : base(Message) {
            // The code passed in, for example -22 for a brightness set failure, is kept in hResult
            // so callers can tell failures apart without parsing the message.
            hResult = inputResult;
        } // End ImageConditioningException()

        /// <summary>
        /// Internal HResult storage value
        /// </summary>
        public int hResult;
    } // End class ImageConditioningException
} // End namespace Intermec.DataCollection
